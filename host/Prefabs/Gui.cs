using UnityEngine;
using IxdaLia.GUI.Game;
using IxdaLia.GUI.Game.WinPopup;
using IxdaLia.GUI.SelectLevel;
using IxdaLia.GUI.SelectWorld;
using IxdaLia.GUI.Upgrade;

namespace IxdaLiaHost
{
	public static partial class Prefabs
	{
		/// <summary>
		/// Points over the car: the number and, for a bonus, the icon of the hiker that gave it.
		/// </summary>
		static GameObject ScoreOverhead()
		{
			var go = Make.Obj("ScoreOverhead");
			var overhead = go.Add<ScoreOverhead>();
			overhead.label = Make.Label(go.transform, "Score");
			overhead.sprite = Make.Sprite(go.transform, "Icon", "");
			overhead.duration = 1;
			overhead.positiveColor = Color.white;
			overhead.negativeColor = Color.red;
			overhead.alternativeColor = Color.yellow;
			return go;
		}

		/// <summary>
		/// One world in the world list: its picture, the lock (bars that fall off when it opens,
		/// with a glow), the stars needed, "coming soon", and the button (a child that hands the
		/// click to the item).
		/// </summary>
		static GameObject WorldItem()
		{
			var go = Make.Obj("WorldItem");
			var item = go.Add<WorldItemBehaviour>();
			item.image = Make.Sprite(go.transform, "Image", "");
			var button = Make.Button(go.transform, "Button", null, "world_frame");
			button.Add<WorldButtonBehaviour>();
			item.button = button.GetComponent<UIButton>();
			item.buttonLabel = Make.Label(button.transform, "Label");
			item.starsLabel = "world.stars";
			item.lockOverlay = Make.Sprite(go.transform, "LockOverlay", "lock_overlay");
			item.lockHorizontal = Make.Sprite(go.transform, "LockHorizontal", "");
			item.lockTransversal = Make.Sprite(go.transform, "LockTransversal", "");
			item.lockAnim = Make.Anim(Make.Obj("Lock", go.transform), Make.Clip("unlock", 1.2f));
			item.lockEffect = new[] { Make.Sprite(go.transform, "Glow", "lock_glow") };
			item.comingSoon = Make.Obj("ComingSoon", go.transform);
			Make.Text(item.comingSoon.transform, "Label", "world.soon");
			return go;
		}

		/// <summary>
		/// One level tile: a button child that hands its click to the tile, the number, the lock
		/// and three stars at LevelContainer/StarContainer/Star1..3.
		/// </summary>
		static GameObject LevelItem()
		{
			var go = Make.Obj("LevelItem");
			var item = go.Add<LevelItemBehaviour>();
			var button = Make.Button(go.transform, "Button", null, "level_tile");
			button.Add<LevelButtonBehaviour>();
			item.button = button.GetComponent<UIButton>();
			item.buttonLabel = Make.Label(button.transform, "Number");
			item.buttonEnabledSprite = Make.Sprite(go.transform, "Open", "level_open");
			item.buttonLockedSprite = Make.Sprite(go.transform, "Locked", "level_locked");
			var stars = Make.Obj("StarContainer", Make.Obj("LevelContainer", go.transform).transform);
			for(int i = 1; i <= 3; i++)
				Make.Sprite(stars.transform, "Star" + i, "star");
			return go;
		}

		static GameObject LevelPage()
		{
			var go = Make.Obj("LevelPage");
			var grid = go.Add<UIGrid>();
			grid.maxPerLine = 5;
			grid.cellWidth = 160;
			grid.cellHeight = 160;
			return go;
		}

		/// <summary>
		/// One hiker in the upgrades list; the whole item is the button. The level bar is scaled by
		/// the upgrade level.
		/// </summary>
		static GameObject HikerUpgradeItem()
		{
			var go = Make.Obj("HikerUpgradeItem");
			go.Add<BoxCollider>().size = new Vector3(220, 220, 1);
			var frame = Make.Sprite(go.transform, "Frame", "upgrade_frame");
			var item = go.Add<HikerUpgradeItem>();
			item.hikerImage = Make.Sprite(go.transform, "Hiker", "");
			Make.Sprite<UISlicedSprite>(go.transform, "LevelsOff", "upgrade_levels_off");
			item.levelsOn = Make.Sprite<UISlicedSprite>(go.transform, "LevelsOn", "upgrade_levels_on");
			item.levelSpriteWidth = 20;
			Make.Sprite(go.transform, "CoinIcon", "coin");
			item.costLabel = Make.Label(go.transform, "Cost");
			item.lockedObject = Make.Obj("Locked", go.transform);
			Make.Sprite(item.lockedObject.transform, "Lock", "upgrade_lock");
			item.lockTintTargets = new UIWidget[] { frame, item.hikerImage };
			return go;
		}

		/// <summary>
		/// A hiker met, in the win popup: the model goes in the container; the count shows from two.
		/// </summary>
		static GameObject WinPopupCaroneiro()
		{
			var go = Make.Obj("WinPopupCaroneiro");
			Make.Anim(go, Make.Clip("appear", 0.4f));
			var item = go.Add<WinPopupCaroneiro>();
			item.container = Make.Obj("Container", go.transform).transform;
			item.counter = Make.Label(go.transform, "Count");
			Make.Obj("Sparkles", go.transform).Add<ParticleSystem>();
			return go;
		}
	}
}
