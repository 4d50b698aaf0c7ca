// Stand-in for the Unity engine: Texture and Texture2D, a size only (no pixels).
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int pixelWidth;

		public int width
		{
			get { return pixelWidth; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			pixelWidth = width;
		}
	}
}
