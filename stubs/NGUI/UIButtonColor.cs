// Replaces NGUI's UIButtonColor: tints a target widget when the pointer is over the object and while it is pressed.
using UnityEngine;

/// <summary>
/// The colour the target widget has when the button wakes is its defaultColor; hover and press
/// tween to hover and pressed over duration seconds (real time) and back again.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	/// <summary>
	/// The object whose widget is tinted; this object when left empty.
	/// </summary>
	public GameObject tweenTarget;
	public Color hover = new Color(0.85f, 0.85f, 0.85f, 1f);
	public Color pressed = new Color(0.6f, 0.6f, 0.6f, 1f);
	public float duration = 0.2f;

	Color mColor = Color.white;
	bool mInitDone = false;
	bool mHighlighted = false;

	/// <summary>
	/// The target widget's colour when the button woke (white when it has no widget).
	/// </summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return mColor;
		}
	}

	protected void Awake () { Init(); }

	/// <summary>
	/// A button enabled again after being left highlighted goes back to its default colour.
	/// </summary>
	protected virtual void OnEnable ()
	{
		if (mInitDone && mHighlighted)
		{
			mHighlighted = false;
			if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, mColor);
		}
	}

	/// <summary>
	/// Disabling stops any tint and puts the default colour back at once.
	/// </summary>
	protected virtual void OnDisable ()
	{
		if (mInitDone && tweenTarget != null)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();

			if (tc != null)
			{
				tc.color = mColor;
				tc.enabled = false;
			}
		}
		mHighlighted = false;
	}

	protected virtual void OnHover (bool isOver)
	{
		if (!enabled) return;
		Init();
		mHighlighted = isOver;
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
	}

	protected virtual void OnPress (bool isPressed)
	{
		if (!enabled) return;
		Init();
		if (tweenTarget != null)
		{
			TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mColor));
		}
	}

	void Init ()
	{
		if (mInitDone) return;
		mInitDone = true;

		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) mColor = widget.color;
	}
}
