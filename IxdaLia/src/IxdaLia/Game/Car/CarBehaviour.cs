/*
 * Runs the player's car as a lazily cached scene singleton whose state machine supplies per-state
 * movement. FixedUpdate samples the terrain under the car, runs the current state, then steers the
 * velocity toward the slope and clamps its speed. Road-layer collisions set the grounded flag.
 * OnLoad rebuilds the body, passenger container and particles for the current world and places the
 * car on the terrain. Passenger heads are attached and removed through OnCaroneiroEnter and
 * OnCaroneiroExit, one at a time.
 */
using System;
using UnityEngine;
using IxdaLia.FSM;
using IxdaLia.Util;
using IxdaLia.Manager;
using IxdaLia.Data;
using IxdaLia.Game.Terrain;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Particles;

namespace IxdaLia.Game.Car {
	/// <summary>
	/// Car logic
	/// </summary>
	public class CarBehaviour : LoadingBehaviour {

		// singleton
		static CarBehaviour _current;
		/// <summary>
		/// Cached on first use. Unity's bool check also fetches the component again after the
		/// cached object is destroyed, for example on scene reload.
		/// </summary>
		public static CarBehaviour Current {
			get {
				CarBehaviour res;
				
				if (_current) {
					res = _current;
				}
				else {
					res = SceneManager.GetComponent<CarBehaviour>();
					_current = res;
				}
				
				return res;
			}
		}
		//

		public float CurveHeight {get; private set;}
		public float CurveAngle {get; private set;}
		public bool IsGrounded {get; private set;}
		
		public CarBodyBehaviour CarBody {get; private set;}
		public CaroneiroHeadBehaviour CaroneiroHead {get; private set;}
		
		public FiniteStateMachine<CarBehaviour> FSM {get; private set;}

		public float acceleration;
		public float minSpeed;
		public float maxSpeed;
		public string roadLayer;
		
		public float groundTurnSpeed;
		public float airTurnSpeed;
		[Range(0, 180)]
		public float angleCutoff;
		
		public float spinAngleStep;
		public float spinScoreDelta;
		public int spinScoreAmount;
		
		public Transform carContainer;
		public Transform caroneiroContainer;
		public Transform particlesContainer;

		ParticleBehaviour caroneiroParticle;

		void Start () {
			FSM = new FiniteStateMachine<CarBehaviour>(this);
		}

		void FixedUpdate () {
			// Nothing runs until a state is set, so the car stays passive before the first
			// ChangeState.
			if (FSM.CurrentState != null) {
				float curveHeight, curveAngle;
				// The terrain is sampled before FSM.Update so that states read this step's
				// CurveHeight and CurveAngle.
				TerrainBehaviour.Current.GetPointInfo(transform.position.x, out curveHeight, out curveAngle);
				
				CurveHeight = curveHeight;
				CurveAngle = curveAngle;
				
				FSM.Update();
				
				// the amount assigned to angleCutoff
				var differenceFromCurve = Mathf.DeltaAngle(
									((Vector2) rigidbody.velocity).Vector2ToAngle(),
									CurveAngle);
				
				differenceFromCurve = Mathf.Abs(differenceFromCurve);
				
				
				// angle correction
				if (IsGrounded && differenceFromCurve >= angleCutoff) {
					// When grounded with the velocity too far from the slope, the velocity is
					// blended toward the slope direction at minSpeed, weighted by the mismatch.
					// For example, 90 degrees off lerps halfway.
					rigidbody.velocity = Vector2.Lerp(rigidbody.velocity,
										CurveAngle.AngleToVector2() * minSpeed,
										differenceFromCurve / 180f);
				}
				
				/* update magnitude */
				var vel = (Vector2) rigidbody.velocity;
				
				// Squared speeds avoid a square root. A minimum is kept only while the velocity
				// follows the curve; otherwise the car may slow to zero. For example, minSpeed 5
				// and maxSpeed 20 clamp sqrMagnitude into [25, 400].
				var minVel = differenceFromCurve < angleCutoff ? (minSpeed * minSpeed) : 0;
				var maxVel = (maxSpeed * maxSpeed);
				
				var magnitude = vel.sqrMagnitude;
				
				var outMag = Mathf.Clamp(magnitude, minVel, maxVel);
				
				// The velocity is rebuilt only when the clamp changed it, keeping its direction
				// and setting its length to the clamped speed.
				if (magnitude != outMag) {
					var angle = vel.Vector2ToAngle();
					
					rigidbody.velocity = angle.AngleToVector2() * Mathf.Sqrt(outMag);
				}
			}
		}

		// Collider SHOULD only have 1 point of contact
		void OnCollisionEnter (Collision col) {
			// The layer is looked up by name on every contact. If roadLayer names no layer,
			// NameToLayer gives -1 and grounding never changes.
			if (col.gameObject.layer == LayerMask.NameToLayer(roadLayer)) {
				IsGrounded = true;
			}
		}

		// Collider shold have 1 point of contact in this event
		void OnCollisionExit (Collision col) {
			if (col.gameObject.layer == LayerMask.NameToLayer(roadLayer)) {
				IsGrounded = false;
			}
		}

		public override void OnLoad () {
			var world = GameManager.CurrentWorld;
			var level = GameManager.CurrentLevel;

			// Old bodies, passengers and particles are cleared, so reloading a level does not stack
			// copies.
			carContainer.DestroyChildren();
			caroneiroContainer.DestroyChildren();
			particlesContainer.DestroyChildren();
			
			// The body comes from the world's prefab, and its headPosition then places the
			// passenger container while keeping the container's z.
			CarBody = carContainer.AddChild<CarBodyBehaviour>(world.carPrefab);
			
			caroneiroContainer.localPosition =
				new Vector3(CarBody.headPosition.x,
							CarBody.headPosition.y,
							caroneiroContainer.localPosition.z);
			
			float curveHeight, curveAngle;
			TerrainBehaviour.Current.GetPointInfo(level.startDistance, out curveHeight, out curveAngle);
			
			// The car starts on the curve at the start distance, rotated to the slope and already
			// moving along it at minSpeed. It is marked grounded before any collision event
			// arrives.
			transform.position = new Vector3(level.startDistance, curveHeight);
			rigidbody.rotation = Quaternion.Euler(0, 0, curveAngle);
			rigidbody.velocity = curveAngle.AngleToVector2() * minSpeed;
			IsGrounded = true;

			// add car particles
			if (world.carParticle) {
				particlesContainer.AddChild<ParticleEmitter>(world.carParticle);
			}
		}

		public bool OnCaroneiroEnter (CaroneiroHeadBehaviour head, ParticleBehaviour particle) {
			// Only one passenger at a time: when a head is already attached, this returns false
			// and changes nothing.
			if (!CaroneiroHead) {
				OnCaroneiroExit();

				CaroneiroHead = caroneiroContainer.AddChild<CaroneiroHeadBehaviour>(head);
				
				if (particle) {
					caroneiroParticle = particlesContainer.AddChild<ParticleBehaviour>(particle);
				}

				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Destroys the head, but only stops the passenger particle from emitting instead of
		/// destroying it. Does nothing when no passenger is attached.
		/// </summary>
		public void OnCaroneiroExit () {
			if (CaroneiroHead) {
				Destroy(CaroneiroHead.gameObject);
				CaroneiroHead = null;
				
				if (caroneiroParticle) {
					caroneiroParticle.StopEmitting();
					caroneiroParticle = null;
				}
			}			
		}
	}
}
