/*
 * Multiplies the score modifier while active, and End divides it back. For example, a modifier of
 * 1 with a multiplier of 2 becomes 2, then returns to 1.
 */
using IxdaLia.Manager;

namespace IxdaLia.Game.Caroneiros.Effects
{
	public class ScoreMultiplierEffect : CaroneiroEffect
	{
		public float scoreMultiplier;
		
		public override void Begin()
		{
            GameManager.Modifiers.ScoreModifier *= scoreMultiplier;
		}
		
		public override void End()
		{
            GameManager.Modifiers.ScoreModifier /= scoreMultiplier;
		}	
	}
}
