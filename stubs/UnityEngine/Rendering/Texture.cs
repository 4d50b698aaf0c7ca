// Stand-in for the Unity engine: Texture and Texture2D, sizes and settings only (no pixels).
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	public class Texture : Object
	{
		internal int pixelWidth;
		internal int pixelHeight;

		public int width
		{
			get { return pixelWidth; }
		}

		public int height
		{
			get { return pixelHeight; }
		}

		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			pixelWidth = width;
			pixelHeight = height;
		}
	}
}
