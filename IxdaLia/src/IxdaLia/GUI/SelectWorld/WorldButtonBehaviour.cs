/*
 * Passes clicks to the OnClick of the nearest WorldItemBehaviour among its parents.
 */
using UnityEngine;

namespace IxdaLia.GUI.SelectWorld
{
	public class WorldButtonBehaviour : MonoBehaviour
	{
		private void OnClick()
		{
			NGUITools.FindInParents<WorldItemBehaviour>(gameObject).OnClick();
		}
	}
}
