/*
 * Objective state that counts the time limit down in bigText as minutes, seconds and tenths. It
 * fails when the time reaches zero.
 */
using System;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public class TimeLimitState : BaseObjectiveState
    {
        float timeLeft;

        public override void Begin()
        {
            var vc = GameManager.CurrentLevel.victoryCondition;
            this.timeLeft = vc.AsFloat;
        }

        public override void Update()
        {
            // Example: a 90 second limit with 15.25 seconds elapsed leaves 74.75, shown as
            // "1:14.7".
            var value = timeLeft - GameSceneManager.Current.ElapsedTime;
            value = Mathf.Max(value, 0);

            TimeSpan time = TimeSpan.FromSeconds(value);

            this.Entity.bigText.text = string.Format("{0:0}:{1:00}.{2:0}",
                time.Minutes, time.Seconds, time.Milliseconds / 100);

            if (value == 0)
            {
                this.Entity.OnFail();
            }
        }
    }
}
