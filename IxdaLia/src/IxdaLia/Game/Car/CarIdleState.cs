using UnityEngine;
using IxdaLia.FSM;
using IxdaLia.Util;

namespace IxdaLia.Game.Car {
	/// <summary>
	/// Describes the behaviour of the car when in Idle mode,
	/// when the whole level is reviewed, or when popups are for Caroneiros are shown.
	/// </summary>
	public class CarIdleState : FSMState<CarBehaviour> {

		public override void Begin () {
			// Freezing all constraints stops both movement and rotation; nothing here frees them
			// again.
			Entity.rigidbody.constraints =
				RigidbodyConstraints.FreezeAll;
		}
	}	
}
