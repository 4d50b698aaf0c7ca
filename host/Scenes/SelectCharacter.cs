/*
 * Builds the character customization screen in code: menu music, a UI root, then a chooser whose
 * ChooseCharacterController is wired to the car tint sprite, a boy and a girl model, a boy and a
 * girl button, clothes buttons and the Facebook like pair. The number of clothes rows is read from
 * GameManager.GameInfo while the scene is built, so that data must already be loaded. Back and
 * play buttons finish the screen.
 */
using UnityEngine;
using IxdaLia.Data;
using IxdaLia.GUI.SelectCharacter;
using IxdaLia.Manager;

namespace IxdaLiaHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Customization: boy and girl buttons and models, the car tinted by the choice, one button
		/// per chest and legs row, the Facebook like button (or the normal one once liked), back
		/// and play.
		/// </summary>
		static void SelectCharacter()
		{
			Music("Art/music-menu");
			var panel = Make.UiRoot();
			panel.gameObject.Add<SelectCharacterAnalytics>();
			Make.Text(panel, "Title", "character.title");

			var chooser = Make.Obj("Chooser", panel);
			var controller = chooser.Add<ChooseCharacterController>();
			controller.carTint = Make.Sprite(chooser.transform, "CarTint", "car_tint");
			controller.boyModel = Kid(chooser.transform, "BoyModel", CharacterType.BOY);
			controller.girlModel = Kid(chooser.transform, "GirlModel", CharacterType.GIRL);
			controller.boyButton = CharacterButton(chooser.transform, "Boy", "character.boy", CharacterType.BOY);
			controller.girlButton = CharacterButton(chooser.transform, "Girl", "character.girl", CharacterType.GIRL);

			GameInfo info = GameManager.GameInfo;
			// Only rows that both kids have get a button. With 5 boy and 3 girl chest clothes,
			// chests is 3, and buttons Chest1 to Chest3 are made for rows 0 to 2.
			int chests = Mathf.Min(info.boyChestClothes.Length, info.girlChestClothes.Length);
			int legs = Mathf.Min(info.boyLegsClothes.Length, info.girlLegsClothes.Length);
			for(int row = 0; row < chests; row++)
				ClothesButton(chooser.transform, "Chest" + (row + 1), true, row);
			for(int row = 0; row < legs; row++)
				ClothesButton(chooser.transform, "Legs" + (row + 1), false, row);

			var like = Make.Obj("Facebook", panel);
			controller.likeController = like.Add<FacebookLikeController>();
			controller.likeController.likeButton = Make.Button(like.transform, "Like", "character.like");
			controller.likeController.likeButton.Add<SelectCharacterLikeFacebookButton>();
			var liked = Make.Button(like.transform, "Liked", "character.liked");
			// The "Liked" button keeps its look, but its collider is switched off, so clicks no
			// longer reach it.
			liked.GetComponent<Collider>().enabled = false;
			controller.likeController.normalButton = liked;

			Make.Button(panel, "Back", "common.back").Add<SelectCharacterBackButton>();
			Make.Button(panel, "Play", "character.play").Add<SelectCharacterPlayButton>();
		}

		static ChooseCharacterButton CharacterButton(Transform parent, string name, string key, CharacterType type)
		{
			var go = Make.Button(parent, name, key);
			var button = go.Add<ChooseCharacterButton>();
			button.type = type;
			// Each character button gets its own "Selected" sprite child, added after the
			// background and label that Make.Button creates.
			button.selected = Make.Sprite(go.transform, "Selected", "selected");
			return button;
		}

		/// <summary>
		/// The button's tinted sprite shows the row's clothes (set by the code from GameInfo).
		/// </summary>
		static ChooseClothesButton ClothesButton(Transform parent, string name, bool isChest, int row)
		{
			var go = Make.Button(parent, name, null);
			var button = go.Add<ChooseClothesButton>();
			button.isChest = isChest;
			button.row = row;
			button.selected = Make.Sprite(go.transform, "Selected", "selected");
			return button;
		}

		/// <summary>
		/// A kid model dressed from the saved choices: sprites named kid_boy_chest_1 and so on.
		/// </summary>
		static KidModelController Kid(Transform parent, string name, CharacterType type)
		{
			var go = Make.Obj(name, parent);
			// Any type other than BOY gets the girl sprite prefix.
			string kid = type == CharacterType.BOY ? "kid_boy" : "kid_girl";
			Make.Sprite(go.transform, "Head", kid + "_head");
			var model = go.Add<KidModelController>();
			model.type = type;
			// Each model has one chest group and one legs group. The sprite field holds a pattern
			// such as kid_girl_chest_{0}, not a sprite name, and the target sprites start out
			// empty.
			model.chestGroups = new[] { new KidModelController.ClothesGroup { target = Make.Sprite(go.transform, "Chest", ""), sprite = kid + "_chest_{0}" } };
			model.legGroups = new[] { new KidModelController.ClothesGroup { target = Make.Sprite(go.transform, "Legs", ""), sprite = kid + "_legs_{0}" } };
			return model;
		}
	}
}
