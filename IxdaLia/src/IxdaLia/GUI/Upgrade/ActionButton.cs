/*
 * Exit button of the upgrade screen. On Start it reads whether the previous scene was the menu and
 * localizes the matching label. On click it logs an analytics event, then either loads the main
 * menu or loads the next level.
 */
using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Manager;

namespace IxdaLia.GUI.Upgrade {
	/// <summary>
	/// Holds the action for the button in the upgrades screen
	/// </summary>
	public class ActionButton : MonoBehaviour {
		
		public string menuLabel;
		public string playLabel;
		
		public UILabel label;
		
		bool prevSceneWasMenu;
				
		void Start () {
			prevSceneWasMenu = GameManager.Upgrades.LastSceneWasMenu;
			
			var code = (prevSceneWasMenu) ? menuLabel : playLabel;

			label.text = code.Localize();
		}
		
		void OnClick () {
			if (prevSceneWasMenu) {
				AnalyticsManager.Upgrades.OnGoMenu.LogEvent();
				Application.LoadLevel("MainMenu");
			}
			else {
				AnalyticsManager.Upgrades.OnGoPlay.LogEvent();
				GameManager.LoadNextLevel();
			}
		}			
	}	
}
