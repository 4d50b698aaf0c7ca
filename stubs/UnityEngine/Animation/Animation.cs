// Stand-in for the Unity engine: Animation, clips played by name in game time (nothing is animated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A clip plays from its state's time, advancing with Time.time; a clip that wraps once stops
	/// (and rewinds) when its time passes its length. Time is brought up to date whenever it is read.
	/// </summary>
	public class Animation : Behaviour
	{
		// Copied by OnCopied, so a copy gets states of its own.
		[NonSerialized]
		List<AnimationState> stateList = new List<AnimationState>();
		float lastTime = float.NaN;
		AnimationClip defaultClip;

		/// <summary>
		/// The default clip, played by Play().
		/// </summary>
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && Find(value.name) == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState old = Find(newName);
			if (old != null)
				stateList.Remove(old);
			stateList.Add(new AnimationState(this, clip, newName));
			if (defaultClip == null)
				defaultClip = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		public bool Play()
		{
			return defaultClip != null && Play(NameOf(defaultClip));
		}

		/// <summary>
		/// Plays the clip from its current time (0 unless it was playing), stopping the others.
		/// </summary>
		public bool Play(string animation)
		{
			Advance();
			AnimationState state = Find(animation);
			if (state == null)
				return false;
			foreach (AnimationState s in stateList)
			{
				if (s != state && s.stateEnabled)
				{
					s.stateEnabled = false;
					s.stateTime = 0f;
				}
			}
			state.stateEnabled = true;
			return true;
		}

		/// <summary>
		/// Applies the states at their current times; there is nothing to pose here.
		/// </summary>
		public void Sample()
		{
			Advance();
		}

		// Moves every playing state on by the game time since the last look.
		internal void Advance()
		{
			float now = Time.time;
			float dt = float.IsNaN(lastTime) ? 0f : now - lastTime;
			lastTime = now;
			if (dt <= 0f || !isActiveAndEnabled)
				return;
			foreach (AnimationState s in stateList)
			{
				if (!s.stateEnabled)
					continue;
				s.stateTime += dt * s.speed;
				WrapMode mode = s.EffectiveWrapMode;
				if (mode == WrapMode.Once && (s.speed >= 0f ? s.stateTime >= s.length : s.stateTime <= 0f))
				{
					s.stateEnabled = false;
					s.stateTime = 0f;
				}
			}
		}

		internal override void OnCopied(Component original)
		{
			stateList = new List<AnimationState>();
			foreach (AnimationState st in ((Animation)original).stateList)
				stateList.Add(st.CopyFor(this));
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in stateList)
				if (s.name == name)
					return s;
			return null;
		}

		string NameOf(AnimationClip c)
		{
			foreach (AnimationState s in stateList)
				if (s.clip == c)
					return s.name;
			AddClip(c, c.name);
			return c.name;
		}
	}
}
