using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard button that activates some game object on click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Sets target active to state on every click. It does not toggle.
	/// </summary>
	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
