/*
 * Dresses a kid model from the saved chest and legs rows. Each group's sprite string is a format
 * whose {0} gets the row plus one, so row 0 asks for the name ending in 1. A name missing from the
 * atlas hides that sprite.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	public class KidModelController : MonoBehaviour
	{
		public CharacterType type;
		public ClothesGroup[] chestGroups, legGroups;

		private void Awake()
		{
			UpdateData();
		}

		public void UpdateData()
		{
		    UpdateData(true);
		}

		public void UpdateData(bool forceShow)
		{
			// With forceShow false, only the model of the current character type stays active; the
			// parameterless overload, used by Awake, forces it visible.
			gameObject.SetActive(forceShow || GameManager.Character.Type == type);
            IterateGroup(chestGroups, GameManager.Character.CurrentChest + 1);
            IterateGroup(legGroups, GameManager.Character.CurrentLegs + 1);
		}

		private static void IterateGroup(ClothesGroup[] groups, int index)
		{
			foreach(ClothesGroup group in groups)
			{
				// Groups without a target are skipped.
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
