using UnityEngine;
using UnityEngine.Hosting;
using IxdaLia.Data;
using IxdaLia.GUI.SelectLevel;
using IxdaLia.Manager;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Level choice: pages of level tiles for the current world, the top arch with the world
		/// title, the kid dressed as chosen, back and the shop button.
		/// </summary>
		static void SelectLevel()
		{
			Music("Art/music-menu");
			var panel = Make.UiRoot();

			var arch = Make.Obj("TopArch", panel).Add<SelectLevelTopArchBehaviour>();
			arch.title = Make.Label(arch.transform, "WorldTitle");
			arch.leftArch = Make.Sprite(arch.transform, "LeftArch", "");
			arch.rightArch = Make.Sprite(arch.transform, "RightArch", "");

			var levels = Make.Obj("Levels", panel);
			var pages = Make.Obj("Pages", levels.transform).Add<UIGrid>();
			pages.cellWidth = 1000;
			var grid = levels.Add<SelectLevelGridBehaviour>();
			grid.target = pages;
			grid.itemPrefab = Host.Prefab("Prefabs/LevelItem").GetComponent<LevelItemBehaviour>();
			grid.pagePrefab = Host.Prefab("Prefabs/LevelPage").GetComponent<UIGrid>();
			grid.elementsPerPage = 15;

			LevelKid(panel, "Kid", GameManager.Character.Type);

			Make.Button(panel, "Back", "common.back").Add<SelectLevelBackButtonBehaviour>();
			Make.Button(panel, "Shop", "level.shop").Add<SelectLevelShopButtonBehaviour>();
		}

		/// <summary>
		/// The kid waves with one clip per world (kid_&lt;world name&gt;) and holds that world's
		/// special arm sprite (arm_&lt;world name&gt;) when the atlas has one.
		/// </summary>
		static void LevelKid(Transform parent, string name, CharacterType type)
		{
			var go = Make.Obj(name, parent);
			string kid = type == CharacterType.BOY ? "kid_boy" : "kid_girl";
			Make.Sprite(go.transform, "Head", kid + "_head");
			var clips = new System.Collections.Generic.List<AnimationClip>();
			foreach(WorldInfo world in GameManager.GameInfo.worlds)
				clips.Add(Make.Clip("kid_" + world.worldName.ToLower(), 1f));
			Make.Anim(go, clips.ToArray());

			var controller = go.Add<SelectLevelKidController>();
			controller.type = type;
			controller.chestGroups = new[] { new SelectLevelKidController.ClothesGroup { target = Make.Sprite(go.transform, "Chest", ""), sprite = kid + "_chest_{0}" } };
			controller.legGroups = new[] { new SelectLevelKidController.ClothesGroup { target = Make.Sprite(go.transform, "Legs", ""), sprite = kid + "_legs_{0}" } };
			controller.specialArm = Make.Sprite(go.transform, "Arm", kid + "_arm");
			controller.specialSprite = "arm_{0}";
			controller.animName = "kid_{0}";
		}
	}
}
