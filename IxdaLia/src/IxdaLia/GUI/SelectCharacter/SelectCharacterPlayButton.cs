/*
 * Marks the player as customized and saves before logging and loading SelectWorld, so the main
 * menu Play button later skips the character screen.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	public class SelectCharacterPlayButton : MonoBehaviour
	{
		private void OnClick()
		{
			GameManager.Options.HasCustomized = true;
		    GameManager.Save();
			NGUITools.FindInParents<SelectCharacterAnalytics>(gameObject).LogPlay();
			Application.LoadLevel("SelectWorld");
		}
	}
}
