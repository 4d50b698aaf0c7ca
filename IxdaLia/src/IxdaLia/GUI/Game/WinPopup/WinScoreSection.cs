/*
 * Shows the level's coins and score on the win popup. Setup zeroes the level labels and sets the
 * total to the coins held before this level. OnShow then starts three 2.5-second count-up tweens
 * together and returns without waiting for them.
 */
using System.Collections;
using IxdaLia.GUI.Tweens;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.WinPopup
{
    public class WinScoreSection : PopupSection
    {
        private const float TWEEN_TIME = 2.5f;

        public UILabel labelCoins;
        public UILabel labelTotalCoins;
        public UILabel labelScore;

        public override void Setup()
        {
            labelCoins.text = "0";
            // GameManager.Coins already includes this level's coins, so with 120 in total and 20
            // earned, the label starts at 100.
            labelTotalCoins.text = (GameManager.Coins - GameSceneManager.Current.Coins).ToString();
            labelScore.text = "0";
        }

        protected override IEnumerator OnShow()
        {
            IntTween.Begin(labelCoins.gameObject, val => labelCoins.text = val.ToString(), 0, GameSceneManager.Current.Coins,
                TWEEN_TIME);
            // Counts from the pre-level total up to the full total, for example from 100 to 120.
            IntTween.Begin(labelTotalCoins.gameObject, val => labelTotalCoins.text = val.ToString(), 
                GameManager.Coins - GameSceneManager.Current.Coins,
                GameManager.Coins, TWEEN_TIME);
            IntTween.Begin(labelScore.gameObject, val => labelScore.text = val.ToString(), 0, 
                GameSceneManager.Current.Score, TWEEN_TIME);
            yield break;
        }
    }
}
