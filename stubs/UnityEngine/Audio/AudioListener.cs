// Stand-in for the Unity engine: AudioListener, the ears of the scene (overall volume and pause).
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		public static float volume
		{
			get { return masterVolume; }
			set { masterVolume = value; }
		}

		public static bool pause { get; set; }
	}
}
