using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Manager;
using IxdaLia.Game.Caroneiros;

namespace IxdaLia.GUI.Upgrade {

	/// <summary>
	/// Reads the state of the player to determine wether a item has to be upgrade or not, if it can do so,
	/// it'll upgrade it to the next level and subtract the cost of the upgrade from the player's coins.
	/// </summary>
	public class HikerUpgradeItem : MonoBehaviour {
	
		public UISprite hikerImage;

		public float levelSpriteWidth;
		public UISlicedSprite levelsOn;
		
		public UILabel costLabel;
		
		public GameObject lockedObject;
		public UIWidget[] lockTintTargets;
		
		HikerUpgradeAsset currentHiker;
		
		int currentCost {
			get {
				var l = ProfileManager.GetUpgradeFor(currentHiker.type);
				// Levels 0 to 4 map to prices[0..4]; level 5 or more gives -1, which means the
				// upgrade is maxed.
				return l < 5 ? currentHiker.prices[l] : -1;
			}
		}
	
		public void SetHiker (HikerUpgradeAsset hiker) {
			currentHiker = hiker;
			UpdateData();
		}
		
		void OnClick () {
			if (currentHiker == null) {
				return;
			}
			
			if (currentHiker.locked) {
				return;
			}
			
			// Taken once so the check and the subtraction use the same price.
			var curCost = currentCost;
			if (curCost == -1) {
				return;
			}
			
			var coins = GameManager.Coins;
			// With too few coins the click does nothing.
			if (coins >= curCost) {
				GameManager.Coins = coins - curCost;
				
				var type = currentHiker.type;
				var newLevel = ProfileManager.GetUpgradeFor(type) + 1;
				
				// Coins are taken before the level is saved; both go through the managers.
				ProfileManager.SetUpgradeFor(type, newLevel);
				
				AnalyticsManager.Upgrades.OnUpgradeHiker.LogEvent(
						new FlurryEvent.Param("type", type.ToString().ToUpper()),
						new FlurryEvent.Param("newLevel", newLevel)
				);
				
				// Tells the window so the coin display refreshes after the spend.
				NGUITools.FindInParents<HikerUpgrades>(this.gameObject).OnUpgradeLevel();
				
				UpdateData();
			}
		}
		
		void UpdateData () {
			if (currentHiker == null) {
				return;
			}
			
			var level = ProfileManager.GetUpgradeFor(currentHiker.type);
			
			// update level sprite to represent current level
			var scale = levelsOn.cachedTransform.localScale;
			// The level bar is scaled, not rebuilt: level 3 with a width of 20 gives an x scale of
			// 60.
			scale.x = level * levelSpriteWidth;
			levelsOn.cachedTransform.localScale = scale;

			// update hiker image
			hikerImage.spriteName = currentHiker.spriteName;
			hikerImage.MakePixelPerfect();
			
			// update coins label
			var cost = currentCost;
			costLabel.text = cost != -1 ? string.Empty + cost : "MAX";
			
			lockedObject.SetActive(currentHiker.locked);
			
			foreach (var w in lockTintTargets) {
				w.color = currentHiker.locked ? Color.grey : Color.white;
			}
			
			// Locked hikers get no collider, so they take no clicks.
			collider.enabled = !currentHiker.locked;
		}
	}
}
