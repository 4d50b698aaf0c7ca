// Stand-in for the Unity engine: colliders (sphere, box and mesh), the shapes the plain physics tests.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool isTrigger { get; set; }

		/// <summary>
		/// The body on this object or the nearest parent.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public SphereCollider()
		{
			radius = 0.5f;
		}

		public Vector3 center { get; set; }

		public float radius { get; set; }
	}

	public class BoxCollider : Collider
	{
		public BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }

		public Vector3 size { get; set; }
	}

	/// <summary>
	/// Bodies rest on the top surface of its mesh; it is never a trigger shape here.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}
}
