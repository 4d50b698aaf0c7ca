// Stand-in for the Unity engine: Material, a shader with a texture and a colour (nothing is drawn).
namespace UnityEngine
{
	public class Material : Object
	{
		// The renderer whose own copy this is (Renderer.material).
		internal Renderer instanceOwner;

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			name = source.name;
		}

		public Shader shader { get; set; }

		public Texture mainTexture { get; set; }

		public Color color { get; set; }
	}
}
