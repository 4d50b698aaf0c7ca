// Replaces NGUI's UIWidget: the base of every drawn element, holding its colour (alpha included).
using UnityEngine;

/// <summary>
/// Nothing is drawn; a widget only keeps the state the game sets and reads. Whether it shows is
/// Behaviour.enabled together with its object being active.
/// </summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>
	/// The alpha channel of color.
	/// </summary>
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Transform cachedTransform { get { return transform; } }

	/// <summary>
	/// Puts the widget on whole units: its local position is rounded (sprites also take their
	/// size from the atlas, see UISprite).
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}
