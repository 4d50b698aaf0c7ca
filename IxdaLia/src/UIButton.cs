/*
 * Adds an enabled state to the color-tinting button, read from whether its collider is enabled.
 * Hover and press reach the base class only while enabled, and changing the state tweens the tint
 * target between defaultColor and disabledColor.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	protected override void OnEnable ()
	{
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	protected override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }

	protected override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;

			if (!col) return;

			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = shouldBeEnabled ? defaultColor : disabledColor;

			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// When immediate is set, the color is applied at once and the tween is switched off,
			// as OnEnable does for a disabled button.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
