/*
 * Sets the score modifier to zero for the effect's duration. Begin saves the previous value and
 * End restores it, so End is only meaningful after Begin.
 */
using IxdaLia.Manager;

namespace IxdaLia.Game.Caroneiros.Effects
{
    public class BadManeuverEffect : CaroneiroEffect
    {
        private float prevMultiplier;
        public override void Begin()
        {
            prevMultiplier = GameManager.Modifiers.ScoreModifier;
            GameManager.Modifiers.ScoreModifier = 0;
        }

        public override void End()
        {
            GameManager.Modifiers.ScoreModifier = prevMultiplier;
        }
    }
}
