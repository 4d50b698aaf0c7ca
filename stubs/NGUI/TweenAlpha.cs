// Replaces NGUI's TweenAlpha: tweens the alpha of the widget on the same object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>
	/// The widget's alpha (1, and nothing set, when the object has no widget).
	/// </summary>
	float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	/// <summary>
	/// Tweens go's widget from its alpha now to alpha; a duration of zero or less sets it at once.
	/// </summary>
	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.EndAtOnceWithoutDuration();
		return comp;
	}
}
