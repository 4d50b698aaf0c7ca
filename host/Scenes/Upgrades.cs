using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.GUI.Upgrade;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Hiker upgrades: the coins, one item per hiker upgrade asset, and the button that goes on
		/// (to the menu, or to the next level).
		/// </summary>
		static void Upgrades()
		{
			Music("Art/music-menu");
			var panel = Make.UiRoot();
			Make.Text(panel, "Title", "upgrades.title");

			var coins = Make.Obj("Coins", panel);
			Make.Sprite(coins.transform, "Icon", "coin");
			var hud = coins.Add<HUDCoins>();
			hud.label = Make.Label(coins.transform, "Amount");

			var hikers = Make.Obj("Hikers", panel);
			var grid = hikers.Add<UIGrid>();
			grid.maxPerLine = 4;
			grid.cellWidth = 250;
			grid.cellHeight = 250;
			var upgrades = hikers.Add<HikerUpgrades>();
			upgrades.hudCoins = hud;
			upgrades.prefab = Host.Prefab("Prefabs/HikerUpgradeItem").GetComponent<HikerUpgradeItem>();
			upgrades.upgrades = Resources.LoadAll<HikerUpgradeAsset>("Data/Upgrades").OrderBy(u => u.type).ToArray();

			var go = Make.Button(panel, "Action", null);
			var action = go.Add<ActionButton>();
			action.label = Make.Label(go.transform, "Label");
			action.menuLabel = "upgrades.menu";
			action.playLabel = "upgrades.play";
		}
	}
}
