/*
 * Base class for the game scene's states. It adds event hooks with empty defaults, so each state
 * overrides only the events it handles.
 */
using IxdaLia.FSM;
using UnityEngine;
using IxdaLia.GUI.Game;

namespace IxdaLia.Game
{
    public abstract class BaseGameState : FSMState<GameSceneManager>
    {
        public virtual void OnFinishSlowdown() {}
        public virtual void OnPause() {}
        public virtual void OnUnpause() {}
        public virtual void OnFinishLevel() {}
    }
}
