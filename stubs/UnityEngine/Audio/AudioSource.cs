// Stand-in for the Unity engine: AudioSource, which prints a line through Host.Output for each sound it plays.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip { get; set; }

		public bool mute { get; set; }

		public bool loop { get; set; }

		/// <summary>
		/// Playing from Play() until the clip's length has passed in real time
		/// when it does not loop.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null)
					return false;
				return loop || Time.realtimeSinceStartup - startedAt < clip.length;
			}
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			Host.Output("AudioSource Play \"" + ClipName(clip) + "\" on " + gameObject.name + Flags(loop));
		}

		public void PlayOneShot(AudioClip clip)
		{
			Host.Output("AudioSource PlayOneShot \"" + ClipName(clip) + "\" on " + gameObject.name + Flags(false));
		}

		string Flags(bool looping)
		{
			return (looping ? " loop" : "") + (mute ? " muted" : "");
		}

		static string ClipName(AudioClip c)
		{
			return c != null ? c.name : "";
		}
	}
}
