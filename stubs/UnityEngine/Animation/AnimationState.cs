// Stand-in for the Unity engine: AnimationState, the play state of one clip in an Animation.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		// The animation this state belongs to.
		internal Animation owner;
		internal float stateTime;
		internal bool stateEnabled;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			speed = 1f;
			weight = 1f;
		}

		internal AnimationState CopyFor(Animation newOwner)
		{
			return new AnimationState(newOwner, clip, name)
			{
				stateTime = stateTime,
				stateEnabled = stateEnabled,
				speed = speed,
				weight = weight,
			};
		}

		public AnimationClip clip { get; private set; }

		public string name { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float speed { get; set; }

		public float weight { get; set; }

		/// <summary>
		/// Seconds into the clip; advances in game time while the state is enabled.
		/// </summary>
		public float time
		{
			get
			{
				owner.Advance();
				return stateTime;
			}
			set
			{
				owner.Advance();
				stateTime = value;
			}
		}

		public float normalizedTime
		{
			get
			{
				float len = length;
				return len > 0f ? time / len : 0f;
			}
			set { time = value * length; }
		}

		/// <summary>
		/// Enabled means playing.
		/// </summary>
		public bool enabled
		{
			get
			{
				owner.Advance();
				return stateEnabled;
			}
			set
			{
				owner.Advance();
				stateEnabled = value;
			}
		}

		internal WrapMode EffectiveWrapMode
		{
			get
			{
				return clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : WrapMode.Once;
			}
		}
	}
}
