/*
 * Objective state that counts coins down to zero. When none are left, the indicator is told that
 * the objective succeeded.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public class CoinCountState : BaseObjectiveState
    {
        int coinsLeft;

        public override void Begin()
        {
            // The target is read once from the level's victory condition when the state begins.
            var vc = GameManager.CurrentLevel.victoryCondition;
            this.coinsLeft = vc.AsInt;
        }

        public override void Update()
        {
            // Example: a target of 50 with 47 coins shows 3. With 60 coins, the clamp turns -10
            // into 0 and the objective succeeds.
            var value = this.coinsLeft - GameSceneManager.Current.Coins;
            value = Mathf.Max(value, 0);

            Entity.smallText.text = value.ToString();

            if (value == 0)
            {
                this.Entity.OnSuccess();
            }
        }
    }
}
