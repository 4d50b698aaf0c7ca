using UnityEngine;

/// <summary>
/// Allows the OnClick() functionality to be triggered by hitting a specific keyboard button.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update ()
	{
		// Ignored while an input field has focus, so typing into it does not press buttons.
		if (!UICamera.inputHasFocus)
		{
			if (keyCode == KeyCode.None) return;
			if (Input.GetKeyDown(keyCode))	SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			// Key release sends OnPress(false) and then OnClick, in the same order as a pointer
			// click.
			if (Input.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

}
