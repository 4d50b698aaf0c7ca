/*
 * Puts the car into a floating state with speed zero at floatHeight. The effect stops after the
 * player presses Fire1 tapCount times, or when its time runs out, whichever comes first.
 */
using UnityEngine;
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Caroneiros.Effects
{
	public class TapFloatingEffect : CaroneiroEffect
	{
		public int tapCount;
		public float floatHeight;
				
		public override void Begin()
		{
            car.FSM.ChangeState(new CarFloatingState(0, floatHeight));
		}
		
		void Update()
		{
			if(Input.GetButtonDown("Fire1"))
			{
				tapCount--;
			}
			
			// If tapCount starts at zero or below, the effect stops on its first Update.
			if(tapCount <= 0)
			{
				StopEffect();
			}
		}
		
		public override void End()
		{
			if(car.FSM.CurrentState is CarFloatingState)
			{
				car.FSM.RevertToPreviousState();
			}
		}			
	}
}
