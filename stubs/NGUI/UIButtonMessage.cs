// Replaces NGUI's UIButtonMessage: a button that calls a method by name on a target object when clicked (or pressed, or released).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	/// <summary>
	/// The object told; this object when left empty.
	/// </summary>
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	/// <summary>
	/// Also tells every object under the target, at any depth.
	/// </summary>
	public bool includeChildren = false;

	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress (bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	/// <summary>
	/// Calls target.SendMessage(functionName, this button's object), a missing receiver being no
	/// error.
	/// </summary>
	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		Send(target.transform);
	}

	void Send (Transform t)
	{
		t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);

		if (includeChildren)
		{
			List<Transform> children = new List<Transform>();
			foreach (Transform child in t) children.Add(child);
			foreach (Transform child in children) Send(child);
		}
	}
}
