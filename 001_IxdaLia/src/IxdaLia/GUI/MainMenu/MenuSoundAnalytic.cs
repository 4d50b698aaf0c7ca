using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	/// <summary>
	/// Logs the sound state under the change-music event.
	/// </summary>
	public class MenuSoundAnalytic : MonoBehaviour
	{
		private void OnClick()
		{
			AnalyticsManager.MainMenu.OnChangeMusic.LogEvent(
				new FlurryEvent.Param("state", GameManager.Options.IsSoundActive ? "on" : "off"));
		}
	}
}
