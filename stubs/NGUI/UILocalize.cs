// Replaces NGUI's UILocalize: keeps the label on its object showing the text of a key in the current language.
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILocalize : MonoBehaviour
{
	/// <summary>
	/// The localization key; when empty, the label's text on Start is taken as the key.
	/// </summary>
	public string key;

	protected void Start ()
	{
		UILabel label = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(key) && label != null) key = label.text;
		Localize();
	}

	/// <summary>
	/// Sent by Localization to every live object when the language changes.
	/// </summary>
	protected void OnLocalize (Localization loc)
	{
		Localize();
	}

	void Localize ()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.instance.Get(key);
	}
}
