// Replaces NGUI's UITweener: the base of the tweens, moving a factor from 0 to 1 (forward) or back over a duration.
using UnityEngine;

/// <summary>
/// A tween runs while it is enabled. Each frame its factor moves by the elapsed real time over
/// duration, after an initial delay, and OnUpdate applies the factor. A tween that reaches its
/// end samples it, disables itself and then calls onFinished with itself.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public delegate void OnFinished (UITweener tween);

	public float delay = 0f;
	public float duration = 1f;

	/// <summary>
	/// Called with the tween when it ends, after it has disabled itself (so the handler
	/// may play it again).
	/// </summary>
	public OnFinished onFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	int mDirection = 1;

	float amountPerDelta { get { return mDirection * (duration > 0f ? 1f / duration : 1000f); } }

	protected void Update ()
	{
		float delta = UpdateRealTimeDelta();
		float time = Time.realtimeSinceStartup;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		// Only the part of this frame past the delay counts.
		delta = Mathf.Min(delta, time - mStartTime);
		mFactor += amountPerDelta * delta;

		if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
		{
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
			return;
		}

		Sample(mFactor, false);
	}

	/// <summary>
	/// Applies the tween at factor (clamped to 0..1) and makes it the current factor; isFinished
	/// tells OnUpdate that this is the end.
	/// </summary>
	public void Sample (float factor, bool isFinished)
	{
		mFactor = Mathf.Clamp01(factor);
		OnUpdate(mFactor, isFinished);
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
	/// Back to the start of the current direction (factor 0 forward, 1 backward), applied at once;
	/// the delay counts again.
	/// </summary>
	public void Reset ()
	{
		mStarted = false;
		Sample(mDirection < 0 ? 1f : 0f, false);
	}

	/// <summary>
	/// Applies the factor to the target.
	/// </summary>
	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// A tween of zero duration or less is put at its end at once and stops (for Begin, once
	/// its values are set).
	/// </summary>
	protected void EndAtOnceWithoutDuration ()
	{
		if (duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}

	/// <summary>
	/// Starts a new tween of type T on go (reusing one already there): factor 0, forward,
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
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
