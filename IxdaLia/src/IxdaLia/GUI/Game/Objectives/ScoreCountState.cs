/*
 * Objective state that counts the score still needed down to zero in bigText. It succeeds when
 * none is left.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public class ScoreCountState : BaseObjectiveState
    {
        int scoreLeft;

        public override void Begin()
        {
            var vc = GameManager.CurrentLevel.victoryCondition;
            this.scoreLeft = vc.AsInt;
        }

        public override void Update()
        {
            // Example: a target of 1000 with a score of 750 shows 250. A score above 1000 is
            // clamped to 0 and succeeds.
            var value = scoreLeft - GameSceneManager.Current.Score;
            value = Mathf.Max(value, 0);

            this.Entity.bigText.text = value.ToString();

            if (value == 0)
            {
                this.Entity.OnSuccess();
            }
        }
    }
}
