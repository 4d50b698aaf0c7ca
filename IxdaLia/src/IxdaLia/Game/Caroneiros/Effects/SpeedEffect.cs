/*
 * Scales the car's acceleration and max speed by speedMultiplier. For example, a multiplier of 1.5
 * takes maxSpeed 10 to 15, and End takes it back to 10.
 */
namespace IxdaLia.Game.Caroneiros.Effects
{
	public class SpeedEffect : CaroneiroEffect
	{
		public float speedMultiplier;
		
		public override void Begin()
		{
			car.acceleration *= speedMultiplier;
			car.maxSpeed *= speedMultiplier;
		}
		
		public override void End()
		{
			car.acceleration /= speedMultiplier;
			car.maxSpeed /= speedMultiplier;
		}
	}
}
