/*
 * Airborne state that keeps the car hovering at a fixed height over the terrain. Each physics step
 * it eases the position toward CurveHeight plus the float height. It also eases velocity and
 * rotation toward the slope direction at the float speed, all with a factor of fixedDeltaTime
 * times airTurnSpeed.
 */
using UnityEngine;
using IxdaLia.Util;
using IxdaLia.FSM;

namespace IxdaLia.Game.Car {
	/// <summary>
	/// Describes the behaviour of the car while in air.
	/// </summary>
	public class CarFloatingState : FSMState<CarBehaviour> {

		float floatSpeed;
		float floatHeight;
		
		public CarFloatingState (float speed, float height) {
			floatSpeed = speed;
			floatHeight = height;
		}

		public override void Update () {
			var speed = Time.fixedDeltaTime * Entity.airTurnSpeed;
			
			var pos = Entity.transform.position;
			
			pos.y = Mathf.Lerp(pos.y, Entity.CurveHeight + floatHeight, speed);
			
			Entity.transform.position = pos;
			
			var vel = (Vector2) (Quaternion.Euler(0, 0, Entity.CurveAngle) * Vector3.right * floatSpeed);
			var angle = Entity.CurveAngle;
			
			Entity.rigidbody.velocity = Vector2.Lerp(Entity.rigidbody.velocity, vel, speed);
			Entity.rigidbody.rotation = Quaternion.Slerp(Entity.rigidbody.rotation, Quaternion.Euler(0, 0, angle), speed);
		}
	}
}
