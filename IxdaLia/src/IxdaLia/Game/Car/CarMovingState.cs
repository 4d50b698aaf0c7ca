/*
 * Player-controlled movement state, also the base of the grounded and auto-move states. Each
 * physics step, UpdatePhase turns the touch count into a phase: one touch dives, and two touches
 * while airborne spin. Update then adds extra gravity while diving, applies slope acceleration
 * through Move, and turns the car through AdjustRotation. The angle AdjustRotation returns feeds
 * spin scoring.
 */
using UnityEngine;
using IxdaLia.Util;
using IxdaLia.FSM;

namespace IxdaLia.Game.Car {

	/// <summary>
	/// Describes the behaviour of the car while in Playing mode.
	/// </summary>
	public class CarMovingState : FSMState<CarBehaviour> {

		/// <summary>
		/// The BEGIN_ and END_ phases last one step each, marking the step where the input started
		/// or stopped.
		/// </summary>
		enum StatePhase {
			MOVING,
			BEGIN_DIVING,
			DIVING,
			END_DIVING,
			BEGIN_SPINNING,
			SPINNING,
			END_SPINNING
		}
		
		StatePhase phase;
		bool rotateCar;
		float spinAmount;
	
		public CarMovingState () {
			phase = StatePhase.MOVING;
			rotateCar = true;
		}
		
		public bool isMoving {
			get {
				return phase == StatePhase.MOVING ||
					phase == StatePhase.END_DIVING ||
						phase == StatePhase.END_SPINNING;
			}
		}
		
		public bool isDiving {
			get {
				return phase == StatePhase.BEGIN_DIVING ||
					phase == StatePhase.DIVING;
			}
		}
		
		
		public bool isSpinning {
			get {
				return phase == StatePhase.BEGIN_SPINNING ||
					phase == StatePhase.SPINNING;
			}
		}
		
		protected void UpdatePhase () {
			var moveInput = Input.touchCount == 1;
			var spinInput = Input.touchCount == 2;
			
			// Spinning needs two touches while airborne and takes priority over diving. Touching
			// the ground re-enables rotation.
			var spinning = !Entity.IsGrounded && spinInput;
			var diving = !spinning && moveInput;

			if (Entity.IsGrounded) {
				rotateCar = true;
			}
			
			if (isSpinning && spinning) {
				phase = StatePhase.SPINNING;
				rotateCar = true; // keep spinning
			}
			else if (!isSpinning && spinning) {
				phase = StatePhase.BEGIN_SPINNING;
				rotateCar = true; // keep spinning
			}
			else if (isSpinning && !spinning) {
				phase = StatePhase.END_SPINNING;
				rotateCar = false; // stop spinning
			}
			else if (isDiving && diving) {
				phase = StatePhase.DIVING;
				rotateCar = true; // keep rotating
			}
			else if (!isDiving && diving) {
				phase = StatePhase.BEGIN_DIVING;
				rotateCar = true; // keep rotating
			}
			else if (isDiving && !diving) {
				// Ending a dive leaves rotateCar unchanged. Ending a spin, by contrast, turns
				// rotation off until the car is grounded or a new dive or spin starts.
				phase = StatePhase.END_DIVING;
			}	// else not diving or spinning
			else {
				phase = StatePhase.MOVING;
			}
		}
		
		public override void Update () {
			UpdatePhase();
			
			if (isDiving) {
				// Diving adds six times gravity as an acceleration, on top of normal gravity.
				Entity.rigidbody.AddForce(Physics.gravity * 6, ForceMode.Acceleration);
			}
			
			Move();
			var rotation = AdjustRotation();
			
			// Each new spin resets the counted angle and the scene's accumulated score. Every
			// spinScoreDelta degrees turned then award spinScoreAmount, at most once per step, and
			// the remainder is kept. For example, a delta of 360 with 400 degrees turned gives one
			// award and carries 40.
			if (phase == StatePhase.BEGIN_SPINNING) {
				spinAmount = 0;
				GameSceneManager.Current.ResetAccumulatedScore();
			}
			else if (isSpinning) {
				spinAmount += rotation;
			}
			
			if (spinAmount >= Entity.spinScoreDelta) {
				spinAmount -= Entity.spinScoreDelta;
				GameSceneManager.Current.AddScore(Entity.spinScoreAmount);
			}
		}
		
		protected void Move () {
			
			if (Entity.IsGrounded) {
				
				var angleDif = Mathf.DeltaAngle(Entity.CurveAngle,
										 		Entity.rigidbody.rotation.eulerAngles.z);
				
				angleDif = Mathf.Abs(angleDif);

				// accelerando
				if (angleDif < Entity.angleCutoff) {
					var accel = Entity.CurveAngle.AngleToVector2() * Entity.acceleration;
					Entity.rigidbody.AddForce(accel, ForceMode.Acceleration);
				}
				else {
					Entity.rigidbody.velocity *= 0.95f;
				}
			}
		}
		
		protected float AdjustRotation () {
		
			if (!rotateCar) {
				return 0;
			}
		
			/* state variables */
			var rigidbodyRotation = Entity.rigidbody.rotation.eulerAngles.z;
			
			var targetRotation = 0f;				
			// The target is the curve angle on the ground, the current angle plus spinAngleStep
			// while spinning, and otherwise the velocity direction.
			if (Entity.IsGrounded) {// hugging terrain, follow curve rotation
				targetRotation = Entity.CurveAngle;
			}
			else if (isSpinning) {
				targetRotation = rigidbodyRotation + Entity.spinAngleStep;
			}
			else { // start falling, follow velocity rotation
				var vel = (Vector2) Entity.rigidbody.velocity;
				targetRotation = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
			}
			
			rigidbodyRotation = Mathf.Repeat(rigidbodyRotation, 360);
			targetRotation = Mathf.Repeat(targetRotation, 360);
			
			var differenceAngle = Mathf.DeltaAngle(targetRotation, rigidbodyRotation);
			var rotSpeed = Time.fixedDeltaTime * (Entity.IsGrounded ? Entity.groundTurnSpeed : Entity.airTurnSpeed);
			
			// When grounded and far from the target, the target is offset; for example, a
			// difference of -100 adds 180 and -150 adds 135.
			if (Entity.IsGrounded) {
				if (differenceAngle < -135) {
					targetRotation += 135;
				}
				else if (differenceAngle < -90) {
					targetRotation += 180;
				}
			}
			
			targetRotation = Mathf.MoveTowardsAngle(rigidbodyRotation, targetRotation, rotSpeed);
			
			Entity.rigidbody.rotation = Quaternion.Euler(0, 0, targetRotation);
			
			// Returns the degrees turned this step, which MoveTowardsAngle bounds by rotSpeed, or
			// 0 when rotation is off.
			return Mathf.Abs(targetRotation - rigidbodyRotation);
		}
	}
}
