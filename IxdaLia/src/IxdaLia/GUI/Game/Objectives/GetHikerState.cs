/*
 * Objective state that succeeds when the one hiker type named by the level's victory condition is
 * encountered.
 */
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;

namespace IxdaLia.GUI.Game.Objectives
{
    public class GetHikerState : BaseObjectiveState
    {
        private CaroneiroType type;

        public override void Begin()
        {
            var vc = GameManager.CurrentLevel.victoryCondition;
            this.type = vc.AsCaroneiroType;
        }

        /// <summary>
        /// Called through ObjectiveIndicator.OnEncounterCaroneiro. Encounters with any other type
        /// are ignored.
        /// </summary>
        public override void OnEncounterCaroneiro(CaroneiroType type)
        {
            if (this.type == type)
            {
                this.Entity.OnSuccess();
            }
        }
    }
}
