// Replaces NGUI's UILabel: a widget holding a line of text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	/// <summary>
	/// Never null: setting null stores an empty text.
	/// </summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
