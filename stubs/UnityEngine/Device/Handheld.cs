// Stand-in for the Unity engine: Handheld, the phone's own services (a movie only prints a line).
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2,
	}

	public enum FullScreenMovieScalingMode
	{
		Fill = 3,
	}

	public static class Handheld
	{
		/// <summary>
		/// Prints the movie it would play; returns at once as if it had ended.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Host.Output("Handheld.PlayFullScreenMovie " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}
