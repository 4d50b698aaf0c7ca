using UnityEngine;

namespace IxdaLia.Manager
{
	/// <summary>
	/// Plays sound effects and mutes music and effects by the player's options. Effects play on
	/// one AudioSource kept across scenes; every other AudioSource counts as music.
	/// </summary>
	public static class SoundManager
	{
		static AudioSource effects;

		/// <summary>
		/// Silent when sound is off or there is no clip.
		/// </summary>
		public static void PlayEffect(AudioClip clip)
		{
			AudioSource source = Effects;
			if(clip == null || !GameManager.Options.IsSoundActive)
				return;
			source.PlayOneShot(clip);
		}

		/// <summary>
		/// Applies the music and sound options to every live AudioSource.
		/// </summary>
		public static void UpdateMute()
		{
			Apply(Effects);
		}

		/// <summary>
		/// Made on first use and kept across scene loads; made again if it was destroyed.
		/// </summary>
		static AudioSource Effects
		{
			get
			{
				if(!effects)
				{
					GameObject go = new GameObject("SoundManager");
					Object.DontDestroyOnLoad(go);
					effects = go.AddComponent<AudioSource>();
					go.AddComponent<MuteKeeper>();
					Apply(effects);
				}
				return effects;
			}
		}

		static void Apply(AudioSource effectsSource)
		{
			bool music = GameManager.Options.IsMusicActive;
			bool sound = GameManager.Options.IsSoundActive;
			foreach(AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				source.mute = source == effectsSource ? !sound : !music;
			}
		}

		/// <summary>
		/// Keeps the music of each newly loaded scene muted as the options say.
		/// </summary>
		sealed class MuteKeeper : MonoBehaviour
		{
			void Update()
			{
				if(effects)
					Apply(effects);
			}
		}
	}
}
