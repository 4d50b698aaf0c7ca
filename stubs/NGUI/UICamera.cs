// Replaces NGUI's UICamera: input state and the delivery of a click (press, release, click) to an object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// True while a text input has focus (none does in this game, so false unless set).
	/// </summary>
	public static bool inputHasFocus { get; set; }

	/// <summary>
	/// Clicks go as NGUI delivers a tap: OnPress(true), OnPress(false) and OnClick, sent to every
	/// behaviour of go. Only an object that is active in the hierarchy and has an enabled collider
	/// can be hit; returns whether the click was delivered.
	/// </summary>
	public static bool Click (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;

		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled) return false;

		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
