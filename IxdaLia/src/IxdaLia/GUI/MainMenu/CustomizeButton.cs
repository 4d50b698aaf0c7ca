/*
 * On click, logs the customize event and loads the SelectCharacter scene asynchronously.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	public class CustomizeButton : MonoBehaviour
	{
		public void OnClick()
		{
			AnalyticsManager.MainMenu.OnCustomize.LogEvent();
			Application.LoadLevelAsync("SelectCharacter");
		}
	}
}
