/*
 * Logs the music toggle with "on" or "off", read from the music option at click time.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	public class MenuMusicAnalytic : MonoBehaviour
	{
		private void OnClick()
		{
			AnalyticsManager.MainMenu.OnChangeMusic.LogEvent(
					new FlurryEvent.Param("state", GameManager.Options.IsMusicActive ? "on" : "off"));
		}
	}
}
