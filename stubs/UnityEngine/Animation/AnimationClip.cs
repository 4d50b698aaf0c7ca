// Stand-in for the Unity engine: AnimationClip, a named clip with a length (no curves).
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
	}

	/// <summary>
	/// The host makes clips with an object initializer: new AnimationClip { name = "idle", length = 1f }.
	/// </summary>
	public class AnimationClip : Object
	{
		public AnimationClip() { }

		/// <summary>
		/// Seconds.
		/// </summary>
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }
	}
}
