/*
 * Base for the objective indicator's states. Encounter handling defaults to a no-op, so states
 * that ignore hikers need no override.
 */
using IxdaLia.FSM;
using IxdaLia.Game.Caroneiros;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public abstract class BaseObjectiveState : FSMState<ObjectiveIndicator>
    {
        public virtual void OnEncounterCaroneiro(CaroneiroType type)
        {
        }
    }
}
