/*
 * Freezes time on entering. Unpausing enters a new PlayGameState, whose Begin sets the time scale
 * back to 1.
 */
using UnityEngine;

namespace IxdaLia.Game
{
    public class PauseGameState : BaseGameState
    {
        public override void Begin()
        {
            Time.timeScale = 0;
        }

        public override void OnUnpause()
        {
            StateMachine.ChangeState(new PlayGameState());
        }
    }
}
