using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Game.Terrain;
using IxdaLia.Game.Caroneiros;

namespace IxdaLia.Game.Car {
	/// <summary>
	/// Describes the behaviour of the car when it's rotating along or
	/// pushing action against terrain surfaces.
	/// </summary>
	public class CarGroundedState : CarMovingState {

		public override void Update () {
			UpdatePhase();
			
			var pos = (Vector2) Entity.transform.position;
			var vel = (Vector2) Entity.rigidbody.velocity;
			
			var dir = Entity.CurveAngle.AngleToVector2();		  
			var curvePoint = new Vector2(pos.x, Entity.CurveHeight);
			
			// line extremities
			var p0 = curvePoint;
			var p1 = p0 + dir;
			
			// get line direction
			var u = p1 - pos;
			var velAngle = vel.Vector2ToAngle();
			var uAngle = u.Vector2ToAngle();
			
			var differenceBetweenVelAndU = Mathf.DeltaAngle(velAngle, uAngle);
			if (Mathf.Abs(differenceBetweenVelAndU) > 20) {
				// If velocity points more than 20 degrees away from the surface line, it is turned
				// onto it.
				Entity.rigidbody.velocity = Quaternion.Euler(0, 0, differenceBetweenVelAndU) * vel;
			}
			
			Move();
			AdjustRotation();
		}
	}
}
