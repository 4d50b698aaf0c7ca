// Stand-in for the Unity engine: AudioClip, a named sound (no samples).
namespace UnityEngine
{
	/// <summary>
	/// The host makes blank clips with an object initializer: new AudioClip { name = "click" }.
	/// </summary>
	public sealed class AudioClip : Object
	{
		public AudioClip() { }

		/// <summary>
		/// Seconds; 0 for a blank clip.
		/// </summary>
		public float length { get; set; }
	}
}
