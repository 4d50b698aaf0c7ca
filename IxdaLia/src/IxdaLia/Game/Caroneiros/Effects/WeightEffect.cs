/*
 * Multiplies the car's rigidbody mass while active. For example, mass 2 with a factor of 3 becomes
 * 6, and End divides it back to 2.
 */
namespace IxdaLia.Game.Caroneiros.Effects
{
	public class WeightEffect : CaroneiroEffect
	{
		public float massIncrease;
		
		public override void Begin()
		{
			car.rigidbody.mass *= massIncrease;
		}
		
		public override void End()
		{
			car.rigidbody.mass /= massIncrease;
		}
	}
}
