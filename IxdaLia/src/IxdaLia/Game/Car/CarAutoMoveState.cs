using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Game.Camera;

namespace IxdaLia.Game.Car {
	/// <summary>
	/// State for the car once the level ends: it drives on past the camera's view, then idles.
	/// </summary>
	public class CarAutoMoveState : CarMovingState {

		CameraBehaviour cam;
		
		public override void Begin () {
			cam = CameraBehaviour.Current;
		}

		public override void Update () {
			// stop when at given the point X
			if (Entity.transform.position.x >= cam.transform.position.x + cam.MaxBounds.width) {
				StateMachine.ChangeState(new CarIdleState());
			}
			else {
				Move ();			
				AdjustRotation();
			}
		}
	}
	
}
