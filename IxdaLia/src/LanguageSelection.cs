using UnityEngine;

/// <summary>
/// Localization manager is able to switch between several localizations on the fly.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// The list is filled before the event receiver is assigned.
	/// </summary>
	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();

		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// No point in this script erroring out every frame
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				// Null language assets are skipped, so list positions need not match the languages
				// array.
				if (asset != null) mList.items.Add(asset.name);
			}

			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
		{
			Localization.instance.currentLanguage = language;
		}
	}
}
