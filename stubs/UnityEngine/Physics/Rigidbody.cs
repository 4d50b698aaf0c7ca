// Stand-in for the Unity engine: Rigidbody, moved by the plain physics each fixed step.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// Velocity changes waiting for the next step: per second (accelerations) and at once
		// (impulses).
		internal Vector3 pendingAcceleration;
		internal Vector3 pendingVelocityChange;

		public Rigidbody()
		{
			mass = 1f;
		}

		public Vector3 velocity { get; set; }

		public float mass { get; set; }

		public RigidbodyConstraints constraints { get; set; }

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		/// <summary>
		/// Applied at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Acceleration:
					pendingAcceleration += force;
					break;
				case ForceMode.Impulse:
					pendingVelocityChange += force / m;
					break;
			}
		}
	}
}
