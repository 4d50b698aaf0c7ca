/*
 * Puts the car into a floating state with the configured speed and height. End reverts the state
 * only if the car is still floating, so a state entered in the meantime is not undone.
 */
using IxdaLia.Util;
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Caroneiros.Effects
{
	public class FloatCarEffect : CaroneiroEffect
	{ 
		public float floatSpeed;
		public float floatHeight;

		public override void Begin()
		{
            car.FSM.ChangeState(new CarFloatingState(floatSpeed, floatHeight));
		}
		
		public override void End()
		{
			if(car.FSM.CurrentState is CarFloatingState)
			car.FSM.RevertToPreviousState();
		}			
	}
}
