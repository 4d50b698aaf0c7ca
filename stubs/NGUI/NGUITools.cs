// Replaces NGUI's NGUITools: the helpers the game calls (finding a component up the tree, activating).
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// The T on go itself or else on its nearest parent that has one; null when none has.
	/// </summary>
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;

		T comp = go.GetComponent<T>();
		Transform t = go.transform.parent;

		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

	public static void SetActive (GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
