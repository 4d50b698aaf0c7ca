// Stand-in for the Unity engine: MeshFilter, which holds the mesh of an object.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
