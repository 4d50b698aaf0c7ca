// Stand-in for the Unity engine: Renderer and MeshRenderer, which hold materials (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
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
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
