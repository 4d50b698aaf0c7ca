// Replaces NGUI's IgnoreTimeScale: a behaviour that measures real time, so it runs on while the game's time is slowed or stopped.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime;
	float mTimeDelta;

	/// <summary>
	/// The real seconds measured by the last UpdateRealTimeDelta call.
	/// </summary>
	public float realTimeDelta { get { return mTimeDelta; } }

	/// <summary>
	/// Counting starts again whenever the behaviour is enabled, so time spent disabled is never
	/// counted.
	/// </summary>
	protected virtual void OnEnable ()
	{
		mLastTime = Time.realtimeSinceStartup;
		mTimeDelta = 0f;
	}

	/// <summary>
	/// Real seconds since the previous call (or since enabling); call it once a frame.
	/// </summary>
	protected float UpdateRealTimeDelta ()
	{
		float now = Time.realtimeSinceStartup;
		mTimeDelta = Mathf.Max(0f, now - mLastTime);
		mLastTime = now;
		return mTimeDelta;
	}
}
