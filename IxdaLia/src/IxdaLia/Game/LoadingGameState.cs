/*
 * The first state of a level. It freezes time and runs every LoadingBehaviour under the scene
 * manager, inactive ones included, one per Update in priority order, marking each as loaded. It
 * then switches to play and starts the car moving. End restores the time scale and swaps the
 * loading popup for the objective animation.
 */
using IxdaLia.GUI;
using IxdaLia.Game.Car;
using UnityEngine;
using System;

namespace IxdaLia.Game
{
    public class LoadingGameState : BaseGameState
    {
        int index;
        LoadingBehaviour[] loaders;

        public override void Begin()
        {
            Time.timeScale = 0;
            index = 0;
            loaders = Entity.GetComponentsInChildren<LoadingBehaviour>(true);
            // Comparing rhs to lhs sorts in descending order, so priorities 1, 5 and 3 load in the
            // order 5, 3, 1.
            Array.Sort<LoadingBehaviour>(loaders, (lhs, rhs) => rhs.loadPriority.CompareTo(lhs.loadPriority));
            Entity.loadingPopup.Show();
        }

        public override void Update()
        {
            if(index < loaders.Length)
            {
                loaders[index].OnLoad();
                loaders[index].loaded = true;
                index++;
            }
            else
            {
                StateMachine.ChangeState(new PlayGameState());
                CarBehaviour.Current.FSM.ChangeState(new CarMovingState());
            }
        }

        public override void End()
        {
            Time.timeScale = 1;
            Entity.loadingPopup.Hide();
            Entity.objectivePopup.PlayAnimation();
        }
    }
}
