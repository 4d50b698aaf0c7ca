using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	/// <summary>
	/// Logs the sound toggle with the sound state as read when the click is handled.
	/// </summary>
	public class MenuSoundAnalytic : MonoBehaviour
	{
		private void OnClick()
		{
			AnalyticsManager.MainMenu.OnChangeSound.LogEvent(
				new FlurryEvent.Param("state", GameManager.Options.IsSoundActive ? "on" : "off"));
		}
	}
}
