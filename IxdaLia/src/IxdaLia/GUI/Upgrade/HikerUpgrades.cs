using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Manager;

namespace IxdaLia.GUI.Upgrade {
	
	/// <summary>
	/// Renders the HikerUpgradeItems and manages the view of the whole window.
	/// </summary>
	[RequireComponent(typeof(UIGrid))]
	public class HikerUpgrades : MonoBehaviour {
	
		public HUDCoins hudCoins;
		public HikerUpgradeItem prefab;
		public HikerUpgradeAsset[] upgrades;

		void Awake () {
			var grid = GetComponent<UIGrid>();
			var i = 0;
			
			foreach (var u in upgrades) {
				var child = grid.transform.AddChild<HikerUpgradeItem>(prefab);
				// Names are zero-padded indices, e.g. "00", "01", so children sort in list order.
				child.name = i++.ToString("00");
				
				child.SetHiker(u);
			}
			
			// Reposition runs after all children are added so the grid lays them out in one pass.
			grid.Reposition();
		}
		
		/// <summary>
		/// NGUI delegate - called by HikerUpgradeItem when upgrade levels up
		/// </summary>
		public void OnUpgradeLevel () {
			hudCoins.UpdateData();
		}
	}
	
}
