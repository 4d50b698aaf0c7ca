/*
 * Shows a frozen summary of the level's objective, such as in the pause popup. UpdateData computes
 * the remaining amount for the condition type and a three-way result: met, failed, or still open.
 * A result greys the icons, shows a win or lose mark and hides the count. The isFinished flag
 * turns an open result into a final one.
 */
using System.Linq;
using IxdaLia.Data;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public class StaticObjectiveIcon : MonoBehaviour
    {
        public UISprite icon;

        public UISprite caroneiro;

        public UILabel bigText, smallText;

        public UISprite winMark;

        public UISprite loseMark;

        public ConditionIcon[] conditionIcons;

        public CaroneiroIcon[] caroneiroIcons;

        public void UpdateData(bool isFinished)
        {
            var vc = GameManager.CurrentLevel.victoryCondition;
            var scene = GameSceneManager.Current;

            gameObject.SetActive(vc != null && vc.type != VictoryConditionType.NONE);
            if (gameObject.activeSelf)
            {
                // Null means still undecided, true means met, false means failed.
                bool? result = null;

                // Everything optional starts hidden, and each case turns on only what it shows.
                caroneiro.enabled = false;
                bigText.enabled = false;
                smallText.enabled = false;

                string spriteName = conditionIcons.First(ci => vc.type == ci.type).spriteName;
                switch (vc.type)
                {
                    case VictoryConditionType.GET_HIKER:
                        var caroneiroData = caroneiroIcons.First(ci => vc.AsCaroneiroType == ci.type);
                        spriteName = string.Format(spriteName, caroneiroData.isGood ? "good" : "bad");

                        this.caroneiro.enabled = true;
                        this.caroneiro.spriteName = caroneiroData.spriteName;
                        this.caroneiro.MakePixelPerfect();

                        // Met as soon as the required type appears in the encountered list. If
                        // not, it fails only once the level is finished.
                        result = scene.EncounteredCaroneiros.FindIndex(type => type == vc.AsCaroneiroType) != -1
                            ? true : (isFinished ? (bool?) false : null);
                        break;

                    case VictoryConditionType.HIKER_COUNT:
                        // The count of hikers still needed, clamped at zero. Example: 3 required
                        // and 1 met gives 2.
                        float hikerLeft = Mathf.Max(vc.AsInt - scene.EncounteredCaroneiros.Count, 0);

                        this.smallText.enabled = true;
                        this.smallText.text = hikerLeft.ToString();

                        // The count, score and coin cases share one rule: met once the amount
                        // reaches the target. Otherwise they fail only when finished.
                        result = scene.EncounteredCaroneiros.Count >= vc.AsInt
                            ? true : (isFinished ? (bool?)false : null);
                        break;

                    case VictoryConditionType.SCORE_COUNT:
                        float scoreLeft = Mathf.Max(vc.AsInt - scene.Score, 0);

                        this.bigText.enabled = true;
                        this.bigText.text = scoreLeft.ToString();

                        result = scene.Score >= vc.AsInt
                            ? true : (isFinished ? (bool?)false : null);
                        break;

                    case VictoryConditionType.COIN_COUNT:
                        float coinLeft = Mathf.Max(vc.AsInt - scene.Coins, 0);

                        this.smallText.enabled = true;
                        this.smallText.text = coinLeft.ToString();

                        result = scene.Coins >= vc.AsInt
                            ? true : (isFinished ? (bool?)false : null);
                        break;

                    case VictoryConditionType.TIME_LIMIT:
                        float time = Mathf.Max(vc.AsFloat - scene.ElapsedTime, 0);
                        var span = System.TimeSpan.FromSeconds(time);

                        this.bigText.enabled = true;
                        // Formats minutes, two-digit seconds and tenths. Example: 75.34 seconds
                        // left gives 1, 15 and 340 ms, which becomes "1:15.3".
                        this.bigText.text = string.Format("{0:0}:{1:00}.{2:0}",
                            span.Minutes, span.Seconds, span.Milliseconds / 100);

                        // Reversed compared with the other cases: running past the limit fails at
                        // once, and finishing within it is the win.
                        result = scene.ElapsedTime > vc.AsFloat ? false
                            : (isFinished ? (bool?)true : null);
                        break;
                }
                
                icon.spriteName = spriteName;
                icon.MakePixelPerfect();

                this.winMark.enabled = result.HasValue && result.Value;
                this.loseMark.enabled = result.HasValue && !result.Value;

                this.icon.color = result.HasValue ? Color.grey : Color.white;
                this.caroneiro.color = result.HasValue ? Color.grey : Color.white;

                // A decided objective shows its mark in place of the count.
                if (result.HasValue)
                {
                    this.bigText.enabled = false;
                    this.smallText.enabled = false;
                }
            }
        }
    }
}
