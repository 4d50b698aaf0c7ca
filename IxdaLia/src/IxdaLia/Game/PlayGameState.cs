/*
 * The state for a running level. Each Update it adds real elapsed seconds to the scene's
 * ElapsedTime and loses once a time limit is exceeded. When the level is finished, it checks the
 * victory condition to choose WinGameState or LoseGameState. Because Begin resets lastTime, time
 * spent paused is not counted when play resumes.
 */
using UnityEngine;
using IxdaLia.GUI;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Data;

namespace IxdaLia.Game
{
    public class PlayGameState : BaseGameState
    {
        float lastTime, timeLimit;

        public override void Begin()
        {
			Time.timeScale = 1;
			
            VictoryCondition vc = IxdaLia.Manager.GameManager.CurrentLevel.victoryCondition;
            // A value of -1 marks a level without a time limit.
            timeLimit = (vc != null && vc.type == VictoryConditionType.TIME_LIMIT) ? vc.AsFloat : -1;
            lastTime = Time.realtimeSinceStartup;
        }

        public override void Update()
        {
            // Real time is used, so slow motion does not stretch the clock. For example, lastTime
            // 10.00 and now 10.02 adds 0.02.
            Entity.ElapsedTime += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            if(timeLimit != -1 && Entity.ElapsedTime > timeLimit)
            {
                StateMachine.ChangeState(new LoseGameState());
            }
        }

        /// <summary>
        /// Restores normal speed after a slowdown elsewhere has changed the time scale.
        /// </summary>
        public override void OnFinishSlowdown()
        {
            Time.timeScale = 1;
        }

        /// <summary>
        /// The pause popup is shown before the state changes, and PauseGameState's Begin then
        /// freezes time.
        /// </summary>
        public override void OnPause()
        {
            Entity.pausePopup.Show();
            StateMachine.ChangeState(new PauseGameState());
        }

        public override void OnFinishLevel()
        {
            VictoryCondition vc = IxdaLia.Manager.GameManager.CurrentLevel.victoryCondition;
            bool won = true;
            // With no condition or NONE, finishing always wins.
            if(vc != null && vc.type != VictoryConditionType.NONE)
            {
                switch(vc.type)
                {
                    case VictoryConditionType.GET_HIKER:
                        // The level is won if any hiker encountered during it matches the required
                        // type.
                        won = Entity.EncounteredCaroneiros.FindIndex((CaroneiroType type) => type == vc.AsCaroneiroType) != -1;
                        break;
                    case VictoryConditionType.HIKER_COUNT:
                        won = Entity.EncounteredCaroneiros.Count >= vc.AsInt;
                        break;
                    case VictoryConditionType.SCORE_COUNT:
                        won = Entity.Score >= vc.AsInt;
                        break;
                    case VictoryConditionType.COIN_COUNT:
                        won = Entity.Coins >= vc.AsInt;
                        break;
                    case VictoryConditionType.TIME_LIMIT:
                        // Finishing exactly at the limit still counts as a win.
                        won = Entity.ElapsedTime <= vc.AsFloat;
                        break;
                }
            }
            BaseGameState nextState;
            if(won) nextState = new WinGameState();
            else nextState = new LoseGameState();

            StateMachine.ChangeState(nextState);
        }
    }
}
