// Replaces NGUI's UITweener: the base of the tweens, moving a factor from 0 to 1 (forward) or back over a duration.
using UnityEngine;

/// <summary>
/// A tween runs while it is enabled. Each frame its factor moves by the elapsed time over
/// duration (real time when ignoreTimeScale, the default, else game time), after an initial
/// delay, and OnUpdate applies the eased factor. A Once tween that reaches its end samples it,
/// disables itself and then calls onFinished with itself; Loop starts over, PingPong turns back.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished (UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;

	/// <summary>
	/// Called with the tween when a Once tween ends, after it has disabled itself (so the handler
	/// may play it again).
	/// </summary>
	public OnFinished onFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	int mDirection = 1;

	float amountPerDelta { get { return mDirection * (duration > 0f ? 1f / duration : 1000f); } }

	/// <summary>
	/// The current factor, from 0 (start) to 1 (end), before easing.
	/// </summary>
	public float tweenFactor { get { return mFactor; } }

	protected void Update ()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		// Only the part of this frame past the delay counts.
		delta = Mathf.Min(delta, time - mStartTime);
		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -1;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = 1;
			}
		}
		else if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
		{
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
			return;
		}

		Sample(mFactor, false);
	}

	/// <summary>
	/// Applies the tween at factor (clamped to 0..1, eased by method) and makes it the current
	/// factor; isFinished tells OnUpdate that this is the end.
	/// </summary>
	public void Sample (float factor, bool isFinished)
	{
		mFactor = Mathf.Clamp01(factor);
		float val = mFactor;

		if (method == Method.EaseIn)
		{
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
		}
		OnUpdate(val, isFinished);
	}

	/// <summary>
	/// Runs the tween towards its end (forward) or its start, from the current factor.
	/// </summary>
	public void Play (bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>
	/// Turns the direction round and runs the tween.
	/// </summary>
	public void Toggle ()
	{
		Play(mDirection < 0);
	}

	/// <summary>
	/// Back to the start of the current direction (factor 0 forward, 1 backward), applied at once;
	/// the delay counts again.
	/// </summary>
	public void Reset ()
	{
		mStarted = false;
		Sample(mDirection < 0 ? 1f : 0f, false);
	}

	/// <summary>
	/// Applies the eased factor to the target.
	/// </summary>
	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Starts a new Once tween of type T on go (reusing one already there): factor 0, forward,
	/// the given duration, no delay and no onFinished. Nothing is applied until its first update,
	/// so the caller sets its values first.
	/// </summary>
	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();

		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
