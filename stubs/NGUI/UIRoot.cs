// Replaces NGUI's UIRoot: the top of a UI tree, whose height in UI units the game scales by.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>
	/// The screen height in UI units.
	/// </summary>
	public int activeHeight = 720;
}
