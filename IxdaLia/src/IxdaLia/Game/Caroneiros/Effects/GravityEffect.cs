/*
 * Scales global physics gravity while active. For example, gravity 9.8 with a multiplier of 0.5
 * becomes 4.9, and End divides it back.
 */
using UnityEngine;

namespace IxdaLia.Game.Caroneiros.Effects
{
    public class GravityEffect : CaroneiroEffect
    {
        public float gravityMultiplier;

        public override void Begin()
        {
            Physics.gravity *= gravityMultiplier;
        }

        public override void End()
        {
            Physics.gravity /= gravityMultiplier;
        }
    }
}
