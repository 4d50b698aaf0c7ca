/*
 * Logs play, then sends players who have customized to SelectWorld and everyone else to
 * SelectCharacter.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	public class PlayButton : MonoBehaviour
	{
		public void OnClick()
		{
			AnalyticsManager.MainMenu.OnPlay.LogEvent();
			if(GameManager.Options.HasCustomized) Application.LoadLevelAsync("SelectWorld");
			else Application.LoadLevelAsync("SelectCharacter");
		}
	}
}
