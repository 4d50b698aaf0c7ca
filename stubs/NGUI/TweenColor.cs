// Replaces NGUI's TweenColor: tweens the colour of the widget on the same object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// The widget's colour (white, and nothing set, when the object has no widget).
	/// </summary>
	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	/// <summary>
	/// Tweens go's widget from its colour now to color; a duration of zero or less sets it at once.
	/// </summary>
	public static TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		comp.EndAtOnceWithoutDuration();
		return comp;
	}
}
