// Stand-in for the Unity engine: MeshFilter, which holds the mesh of an object.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		/// <summary>
		/// This filter's own copy of its mesh, made on first use, as in Unity.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				Mesh shared = sharedMesh;
				if (shared != null && shared.instanceOwner == this)
					return shared;
				Mesh own = new Mesh();
				if (shared != null)
				{
					own.name = shared.name + " Instance";
					own.vertices = shared.vertices;
					own.triangles = shared.triangles;
					own.uv = shared.uv;
					own.normals = shared.normals;
					own.colors = shared.colors;
					own.bounds = shared.bounds;
				}
				own.instanceOwner = this;
				sharedMesh = own;
				return own;
			}
			set { sharedMesh = value; }
		}
	}
}
