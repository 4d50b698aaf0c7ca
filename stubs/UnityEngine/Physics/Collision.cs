// Stand-in for the Unity engine: Collision, what OnCollisionEnter/OnCollisionExit receive.
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider other, Rigidbody otherBody)
		{
			collider = other;
			rigidbody = otherBody;
		}

		/// <summary>
		/// The collider touched.
		/// </summary>
		public Collider collider { get; private set; }

		/// <summary>
		/// The body of the collider touched; null for a collider without one.
		/// </summary>
		public Rigidbody rigidbody { get; private set; }

		/// <summary>
		/// The object of the collider touched.
		/// </summary>
		public GameObject gameObject
		{
			get
			{
				if (collider != null)
					return collider.gameObject;
				return rigidbody != null ? rigidbody.gameObject : null;
			}
		}
	}
}
