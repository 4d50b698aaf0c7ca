// Replaces NGUI's TweenPosition: tweens the local position from one point to another.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Tweens go from one given point to another; a duration of zero or less puts it at the end
	/// at once.
	/// </summary>
	public static TweenPosition Begin (GameObject go, float duration, Vector3 from, Vector3 to)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = from;
		comp.to = to;
		comp.EndAtOnceWithoutDuration();
		return comp;
	}
}
