using UnityEngine;
using IxdaLia.Manager;

namespace IxdaLia.GUI.Upgrade {

	/// <summary>
	/// Updates the coins display
	/// </summary>
	public class HUDCoins : MonoBehaviour {
		
		public UILabel label;

		void Start () {
			UpdateData();
		}
		
		/// <summary>
		/// Read the value of the player's coins from the game manager and update this labels text
		/// </summary>
		public void UpdateData () {
			// Concatenating with an empty string turns the coin count into text.
			label.text = string.Empty + GameManager.Coins;
		}
	}
	
}
