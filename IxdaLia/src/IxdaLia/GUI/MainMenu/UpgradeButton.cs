/*
 * Enables the button only if upgrades were available at wake; otherwise clicks do nothing.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.MainMenu
{
	public class UpgradeButton : MonoBehaviour
	{
		private bool buttonActive;

		private void Awake()
		{
		    // Availability is cached once, so a later change takes effect only when the scene
		    // reloads.
		    buttonActive = GameManager.Upgrades.Available;
		    UIButton button = GetComponent<UIButton>();
		    if(button) button.isEnabled = buttonActive;
		}

		public void OnClick()
		{
		    if(buttonActive)
		    {
		        AnalyticsManager.MainMenu.OnUpgrade.LogEvent();
		        GameManager.LoadUpgradesScene(true);
		    }
		}
	}
}
