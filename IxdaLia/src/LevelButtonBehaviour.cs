/*
 * Passes clicks to the parent's OnClick handlers; no error is raised if the parent has none.
 */
using UnityEngine;

public class LevelButtonBehaviour : MonoBehaviour
{
	private void OnClick()
	{
		transform.parent.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
