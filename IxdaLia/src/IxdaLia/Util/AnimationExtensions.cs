using System.Collections;
using UnityEngine;

namespace IxdaLia.Util
{
	/// <summary>
	/// Animation helpers for popups, which animate while the game's time is stopped. With no clip
	/// given, the animation's default clip is used.
	/// </summary>
	public static class AnimationExtensions
	{
		public static void SampleAt(this Animation animation, float normalizedTime)
		{
			if(animation.clip)
				animation.SampleAt(animation.clip.name, normalizedTime);
		}

		/// <summary>
		/// Poses the clip at a share of its length: 0 is its first frame and 1 its last. A clip that
		/// was not playing stays stopped.
		/// </summary>
		public static void SampleAt(this Animation animation, string clip, float normalizedTime)
		{
			AnimationState state = animation[clip];
			if(state == null)
				return;

			bool wasPlaying = state.enabled;
			state.enabled = true;
			state.weight = 1f;
			state.normalizedTime = normalizedTime;
			animation.Sample();
			state.enabled = wasPlaying;
		}

		public static IEnumerator Play(this Animation animation, bool wait)
		{
			if(!animation.clip)
				return Empty();
			return animation.Play(animation.clip.name, wait);
		}

		/// <summary>
		/// Coroutine playing the clip. With wait, the clip is run over real time and the coroutine
		/// ends with it, so it plays at full speed whatever the time scale. Without, the clip is
		/// only started (in game time) and the coroutine ends at once.
		/// </summary>
		public static IEnumerator Play(this Animation animation, string clip, bool wait)
		{
			AnimationState state = animation[clip];
			if(state == null)
				yield break;

			animation.Play(clip);
			if(!wait)
				yield break;

			// The state is held still and moved on by hand from the real clock.
			float speed = state.speed;
			state.speed = 0f;
			float start = Time.realtimeSinceStartup;
			float length = state.length;
			float elapsed = 0f;
			while(elapsed < length && animation)
			{
				state.enabled = true;
				state.time = elapsed;
				animation.Sample();
				yield return null;
				elapsed = Time.realtimeSinceStartup - start;
			}

			if(!animation)
				yield break;

			// Ends on the last frame and stops, as a clip played once does.
			state.enabled = true;
			state.time = length;
			animation.Sample();
			state.speed = speed;
			state.enabled = false;
		}

		static IEnumerator Empty()
		{
			yield break;
		}
	}
}
