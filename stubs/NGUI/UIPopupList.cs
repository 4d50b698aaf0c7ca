// Replaces NGUI's UIPopupList: a list of text items with one selected, telling a receiver when the selection changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	/// <summary>
	/// Gets functionName, with the new selection, when the selection changes.
	/// </summary>
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelectedItem;

	/// <summary>
	/// Setting a different item sends eventReceiver.SendMessage(functionName, item) (when both are
	/// set); setting the same item again sends nothing.
	/// </summary>
	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
