/*
 * Resets time scale. When a world is selected, it titles the screen with the world's name and sets
 * both arch sprites to the world's arch sprite at native size.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectLevel
{
	public class SelectLevelTopArchBehaviour : MonoBehaviour
	{
		public UILabel title;
		public UISprite leftArch, rightArch;

		private void Start()
		{
			Time.timeScale = 1f;
			if(GameManager.CurrentWorld)
			{
				title.text = GameManager.CurrentWorld.GetWorldName();
				SetSprite(leftArch, true);
				SetSprite(rightArch, false);
			}
		}

		private static void SetSprite(UISprite sprite, bool isLeft)
		{
			sprite.spriteName = GameManager.CurrentWorld.levelArchSprite;
			sprite.MakePixelPerfect();
		}
	}
}
