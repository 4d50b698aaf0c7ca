// Replaces NGUI's UIButtonMessage: a button that calls a method by name on a target object when clicked.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// The object told; this object when left empty.
	/// </summary>
	public GameObject target;
	public string functionName;

	/// <summary>
	/// Calls target.SendMessage(functionName, this button's object), a missing receiver being no
	/// error.
	/// </summary>
	void OnClick ()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
