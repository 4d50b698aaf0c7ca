using UnityEngine;
using IxdaLia.FSM;
using IxdaLia.Util;
using IxdaLia.Manager;
using IxdaLia.Data;
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Camera {
	/// <summary>
	/// Describes the camera state, and how it'll act upon the static elements
	/// of event
	/// </summary>
	public class CameraBehaviour : LoadingBehaviour {

		// singleton
		static CameraBehaviour _current;
		public static CameraBehaviour Current {
			get {
				CameraBehaviour res;
				
				if (_current) {
					res = _current;
				}
				else {
					// Cached after the first lookup; a destroyed instance reads as false, so it is
					// looked up again.
					res = SceneManager.GetComponent<CameraBehaviour>();
					_current = res;
				}
				
				return res;
			}
		}
		//
		
		public float cameraDistance;
		public float minSize;
		public float maxSize;
		
		public float MinHeight {get; private set;}
		public float MaxHeight {get; private set;}
		
		/// <returns>
		/// The absolute camera minimum camera bounds.
		/// </returns>
		public Rect MinBounds {
			get {
				return GetRect(minSize);
			}
		}

		/// <returns>
		/// The absolute camera maximum camera bounds.
		/// </returns>
		public Rect MaxBounds {
			get {
				return GetRect(maxSize);
			}
		}
		
		/// <returns>
		/// The current camera bounds.
		/// </returns>
		public Rect CurrentBounds {
			get {
				return GetRect(camera.orthographicSize);
			}
		}

		/// <summary>
		/// h is the half-height, as with orthographicSize, so the rect is 2w by 2h around the
		/// camera centre.
		/// </summary>
		Rect GetRect (float h) {
			var pos = (Vector2) transform.position;
			
			var w = h * camera.aspect;
			
			return new Rect(
				pos.x - w,
				pos.y - h,
				w * 2,
				h * 2);			
		}
		
		public FiniteStateMachine<CameraBehaviour> FSM {get; private set;}

		void Start () {
			FSM = new FiniteStateMachine<CameraBehaviour>(this);
		}

		/// <summary>
		/// LateUpdate, so the camera follows the car after the car moved this frame.
		/// </summary>
		void LateUpdate () {
			FSM.Update();
		}
		
		/// <summary>
		/// Called when the scene loads
		/// </summary>
		public override void OnLoad () {
			var level = GameManager.CurrentLevel;
			
			// The terrain curve's bounds take priority over the level's own bounds when both
			// exist.
			if (level.curve != null) {
				MinHeight = level.curve.bounds.yMin;
				MaxHeight = level.curve.bounds.yMax;
			}
			else {
				MinHeight = level.bounds.yMin;
				MaxHeight = level.bounds.yMax;
			}
			
			FSM.ChangeState(new CameraChasingState());
		}
	}
	
	/// <summary>
	/// Camera state when it's chasing the car
	/// </summary>
	public class CameraChasingState : FSMState<CameraBehaviour> {

		public override void Update () {
			var pos = (Vector2) CarBehaviour.Current.transform.position;
			
			// Height is clamped, so above MaxHeight the camera stops rising and the zoom stays at
			// maxSize.
			var y = Mathf.Clamp(pos.y, Entity.MinHeight, Entity.MaxHeight);
			
			// With heights 0 to 10 and the car at 5, zoom is 0.5 and the size is halfway between
			// minSize and maxSize.
			var zoom = Mathf.InverseLerp(Entity.MinHeight, Entity.MaxHeight, y);
			Entity.camera.orthographicSize = Mathf.Lerp(Entity.minSize, Entity.maxSize, zoom);
			
			// cameraDistance shifts the view ahead of the car; z of -100 keeps the camera in front
			// of the scene.
			Entity.transform.position = new Vector3(pos.x + Entity.cameraDistance, y, -100);
		}
	}
}
