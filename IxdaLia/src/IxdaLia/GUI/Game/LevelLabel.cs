/*
 * Once, on Awake, fills the label with the current level's number. The label's own text is used as
 * the localization key and format.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class LevelLabel : MonoBehaviour
    {
        void Awake()
        {
            LevelInfo level = GameManager.CurrentLevel;

            UILabel label = GetComponent<UILabel>();
            if (level && label)
            {
                // The level id counts from zero, so levelId 0 shows as 1.
                label.text = string.Format(label.text.Localize(), level.levelId + 1);
            }
        }
    }
}
