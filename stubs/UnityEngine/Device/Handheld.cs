// Stand-in for the Unity engine: Handheld, the phone's own services (a movie only prints a line).
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3,
	}

	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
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
