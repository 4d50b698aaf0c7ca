// Stand-in for the Unity engine: small enums and constants (SendMessageOptions, Space, HideFlags, SleepTimeout).
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}

	public enum HideFlags
	{
		HideAndDontSave = 61
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
