/*
 * Sets the sprites of a static objective icon for the current level. The main icon comes from the
 * victory condition type. For the get-hiker type, a second sprite shows the hiker, and the main
 * sprite name is filled with "good" or "bad". Both sprites are hidden when the level has no
 * condition.
 */
using System.Linq;
using IxdaLia.Data;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    /// <summary>
    /// Inspector table entry that maps a victory condition type to its icon sprite. For GET_HIKER,
    /// the name holds a {0} placeholder.
    /// </summary>
    [System.Serializable]
    public class ConditionIcon
    {
        public VictoryConditionType type;
        public string spriteName;
    }

    /// <summary>
    /// Inspector table entry for a hiker type: its sprite, and whether it counts as good, which
    /// picks the objective icon variant.
    /// </summary>
    [System.Serializable]
    public class CaroneiroIcon
    {
        public CaroneiroType type;
        public bool isGood;
        public string spriteName;
    }

    public class ObjectiveIcon : MonoBehaviour
    {
        public UISprite icon;

        public UISprite caroneiro;

        public ConditionIcon[] conditionIcons;

        public CaroneiroIcon[] caroneiroIcons;

        public void UpdateData()
        {
            var vc = GameManager.CurrentLevel.victoryCondition;

            this.icon.enabled = vc != null && vc.type != VictoryConditionType.NONE;
            this.caroneiro.enabled = vc != null && vc.type == VictoryConditionType.GET_HIKER;

            if (this.icon.enabled)
            {
                // First throws if the table has no entry for this type, so every condition type in
                // use needs a row.
                string spriteName = conditionIcons.First(ci => vc.type == ci.type).spriteName;
                if (vc.type == VictoryConditionType.GET_HIKER)
                {
                    var cic = caroneiroIcons.First(ci => vc.AsCaroneiroType == ci.type);
                    // Example: a name "goal-{0}" with a good hiker becomes "goal-good".
                    spriteName = string.Format(spriteName, cic.isGood ? "good" : "bad");
                    caroneiro.spriteName = cic.spriteName;
                }

                icon.spriteName = spriteName;
            }

            // Both sprites are resized even when disabled, so they keep the right size if they are
            // enabled later.
            icon.MakePixelPerfect();
            caroneiro.MakePixelPerfect();
        }
    }
}
