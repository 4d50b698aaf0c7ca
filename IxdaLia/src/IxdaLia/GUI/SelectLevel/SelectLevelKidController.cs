/*
 * Dresses the level-select kid from the saved clothes rows. When a world is selected, it also
 * plays a world-specific animation and swaps the arm sprite. Both names come from format strings
 * filled with the lowercased world name. Clothing names use the row plus one, and sprites missing
 * from the atlas are hidden.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectLevel
{
	public class SelectLevelKidController : MonoBehaviour
	{
		public CharacterType type;
		public ClothesGroup[] chestGroups, legGroups;
		public UISprite specialArm;
		public string specialSprite;
        public string animName;

		private void Awake()
		{
			IterateGroup(chestGroups, GameManager.Character.CurrentChest + 1);
			IterateGroup(legGroups, GameManager.Character.CurrentLegs + 1);
			if(GameManager.CurrentWorld)
			{
			    string name = GameManager.CurrentWorld.worldName.ToLower();
                // The formatted name is looked up as a clip, which is then played by that clip's
                // name.
                animation.Play(animation.GetClip(string.Format(animName, name)).name);
			    string sprName = string.Format(specialSprite, name);
				UIAtlas.Sprite sprite = specialArm.atlas.GetSprite(sprName);
				// The arm keeps its current sprite when the atlas has no sprite with that name.
				if(sprite != null) specialArm.spriteName = sprName;
			}
		}

		private static void IterateGroup(ClothesGroup[] groups, int index)
		{
			foreach(ClothesGroup group in groups)
			{
				if(group.target)
				{
					string name = string.Format(group.sprite, index);
					UIAtlas.Sprite sprite = group.target.atlas.GetSprite(name);
					group.target.spriteName = name;
					group.target.enabled = sprite != null;
				}
			}
		}

		[System.Serializable]
		public class ClothesGroup
		{
			public UISprite target;
			public string sprite;
		}
	}
}
