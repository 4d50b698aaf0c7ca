// Stand-in for the Unity engine: Screen, a fixed 960 x 640 display.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }

		public static int height { get { return 640; } }

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
