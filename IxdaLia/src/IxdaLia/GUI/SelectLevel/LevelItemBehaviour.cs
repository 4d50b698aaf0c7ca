/*
 * One level button. Setting Level names the object, labels it with the one-based number, switches
 * between the enabled and locked looks from IsUnlocked, and loads the saved star count. Clicking
 * an unlocked level stores it as current, logs it and loads GameScene.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using DaldeVel.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectLevel
{
	public class LevelItemBehaviour : MonoBehaviour
	{
		public UIButton button;
		public UILabel buttonLabel;
		public UISprite buttonEnabledSprite, buttonLockedSprite;
	    
		private LevelInfo level;
        private bool locked;
	    private int stars;

		public LevelInfo Level
		{
			get { return level; }
			set
			{
			    level = value;
			    // levelId is zero-based: levelId 4 gives the name "Level 05" and the label "5".
			    int index = level.levelId + 1;
                name = string.Format("Level {0:00}", index);
			    buttonLabel.text = index.ToString();

			    locked = !level.IsUnlocked;

				button.isEnabled = !locked;
                buttonLabel.enabled = !locked;
				buttonEnabledSprite.enabled = !locked;
				buttonLockedSprite.enabled = locked;

				Stars = DaldeVelLoadSaveManager.Singleton.GetStarsLevel(level.worldId, level.levelId);
			}
		}

	    public int Stars
	    {
	        get { return stars; }
	        set
	        {
	            stars = value;
                for(int i=1;i<=3;i++)
			    {
			        // Hides every Star child above the count, so 1 star hides Star2 and Star3;
			        // each path must exist, or GetComponent is called on null.
			        if(i>stars)
                    {
			            var star = transform.Find("LevelContainer/StarContainer/Star" + i).GetComponent<UISprite>();
			            star.enabled = false;
                    }
			    }
	        }
	    }

		public void OnClick()
		{
			if(!locked)
			{
				GameManager.CurrentLevel = level;
				SelectLevelAnalytics.LogLevel(level);
				Application.LoadLevel("GameScene");
			}
		}
	}
}
