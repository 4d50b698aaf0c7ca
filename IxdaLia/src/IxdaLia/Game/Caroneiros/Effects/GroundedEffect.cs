/*
 * A speed effect that also puts the car into the grounded state, and reverts it in End only if the
 * car is still grounded.
 */
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Caroneiros.Effects
{
	public class GroundedEffect : SpeedEffect
	{
		public override void Begin()
		{
			base.Begin();
			car.FSM.ChangeState(new CarGroundedState());
		}
		
		public override void End()
		{
			base.End();
			if(car.FSM.CurrentState is CarGroundedState)
			car.FSM.RevertToPreviousState();
		}	
	}
}
