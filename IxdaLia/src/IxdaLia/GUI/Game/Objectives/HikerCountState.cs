/*
 * Objective state that counts down the hikers still needed, using the number of hikers encountered
 * so far. It succeeds when none remain.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public class HikerCountState : BaseObjectiveState
    {
        private int hikersLeft;

        public override void Begin()
        {
            var vc = GameManager.CurrentLevel.victoryCondition;
            this.hikersLeft = vc.AsInt;
        }

        public override void Update()
        {
            // Example: a target of 3 with 1 encountered shows 2. At 3 or more it shows 0 and calls
            // OnSuccess.
            var value = hikersLeft - GameSceneManager.Current.EncounteredCaroneiros.Count;
            value = Mathf.Max(value, 0);

            this.Entity.smallText.text = value.ToString();

            if (value == 0)
            {
                this.Entity.OnSuccess();
            }
        }
    }
}
