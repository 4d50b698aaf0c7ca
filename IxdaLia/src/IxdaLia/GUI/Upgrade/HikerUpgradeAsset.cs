using UnityEngine;
using IxdaLia.Game.Caroneiros;

namespace IxdaLia.GUI.Upgrade {

	/// <summary>
	/// Configuration for rendering an item in the upgrades window
	/// </summary>
	public class HikerUpgradeAsset : ScriptableObject {

		public bool locked;
	
		public CaroneiroType type;

		public string spriteName;

		/// <summary>
		/// One price per level; the item reads these by current upgrade level, so five entries
		/// cover levels 0 to 4.
		/// </summary>
		public int[] prices = new [] {100, 200, 300, 400, 500};
	}
	
}
