/*
 * Logs the back event with the touch stats, then loads MainMenu asynchronously.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	public class SelectCharacterBackButton : MonoBehaviour
	{
		private void OnClick()
		{
			NGUITools.FindInParents<SelectCharacterAnalytics>(gameObject).LogBack();
			Application.LoadLevelAsync("MainMenu");
		}
	}
}
