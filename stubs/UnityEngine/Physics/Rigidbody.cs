// Stand-in for the Unity engine: Rigidbody, moved by the plain physics each fixed step.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// Velocity changes waiting for the next step: per second (forces, accelerations) and at once
		// (impulses, velocity changes).
		internal Vector3 pendingAcceleration;
		internal Vector3 pendingVelocityChange;

		public Rigidbody()
		{
			mass = 1f;
			useGravity = true;
		}

		public Vector3 velocity { get; set; }

		/// <summary>
		/// Radians per second, in world space.
		/// </summary>
		public Vector3 angularVelocity { get; set; }

		public float mass { get; set; }

		public float drag { get; set; }

		public bool useGravity { get; set; }

		/// <summary>
		/// Moved only by its transform: no gravity, forces or holding, but its colliders still
		/// meet triggers.
		/// </summary>
		public bool isKinematic { get; set; }

		public RigidbodyConstraints constraints { get; set; }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				constraints = value
					? constraints | RigidbodyConstraints.FreezeRotation
					: constraints & ~RigidbodyConstraints.FreezeRotation;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		/// <summary>
		/// Applied at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force:
					pendingAcceleration += force / m;
					break;
				case ForceMode.Acceleration:
					pendingAcceleration += force;
					break;
				case ForceMode.Impulse:
					pendingVelocityChange += force / m;
					break;
				case ForceMode.VelocityChange:
					pendingVelocityChange += force;
					break;
			}
		}
	}
}
