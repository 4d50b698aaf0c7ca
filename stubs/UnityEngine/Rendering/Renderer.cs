// Stand-in for the Unity engine: Renderer and MeshRenderer, which hold materials (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Material sharedMaterial { get; set; }

		/// <summary>
		/// This renderer's own copy of its material, made on first use, as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared != null && shared.instanceOwner == this)
					return shared;
				Material own = shared != null ? new Material(shared) : new Material((Shader)null);
				if (shared != null)
					own.name = shared.name + " (Instance)";
				own.instanceOwner = this;
				sharedMaterial = own;
				return own;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// World box around the mesh of this object's MeshFilter (a point at the object without one).
		/// </summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Vector3 min = local.min, max = local.max;
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
