/*
 * Places a layer each LateUpdate from the camera position multiplied by relativeSpeed. X wraps
 * within the camera's max-bounds width, y is height minus the scaled camera y, and z is minus
 * layer. The layer is also scaled to that width. Subclasses switch off positioning or scaling with
 * the two virtual flags, or override UpdatePosition and UpdateScale.
 */
using UnityEngine;
using IxdaLia.Game.Camera;

namespace IxdaLia.Game.Parallax
{
	[ExecuteInEditMode]
	public class ParallaxLayer : MonoBehaviour
	{
		public int layer;
		public float height;
		public float relativeSpeed;
		
		private CameraBehaviour _cam;
	
		protected CameraBehaviour cam
		{
			get
			{
				// Looked up again whenever the cached camera is unset or destroyed.
				if(!_cam)
				{
					_cam = CameraBehaviour.Current;
				}
				return _cam;
			}
		}
		
		protected virtual bool doUpdatePosition
		{
			get
			{
				return true;
			}
		}
	
		protected virtual bool doScaleLayer
		{
			get
			{
				return true;
			}
		}

		public void LateUpdate()
		{
			Vector2 relativeCamPos = cam.transform.position * relativeSpeed;
			Vector3 localPosition = transform.localPosition;
			if(doUpdatePosition)
			{
				localPosition.x = UpdatePosition(relativeCamPos.x);
			}
			localPosition.y = height - relativeCamPos.y;
			localPosition.z = -layer;
			if(transform.localPosition != localPosition)
			{
				transform.localPosition = localPosition;
			}
			
			if(doScaleLayer)
			{
				Vector3 newScale = UpdateScale();
				// Only x and y come from UpdateScale; depth scale is kept at 1.
				newScale.z = 1f;
				if(transform.localScale != newScale)
				{
					transform.localScale = newScale;
				}
			}
		}
	
		protected virtual float UpdatePosition(float worldPos)
		{
			float layerWidth = cam.MaxBounds.width;
			// Example: width 10 and worldPos 12 give Repeat(17, 10) = 7, so 7 - 5 = 2, returned as
			// -2; results always lie in (-5, 5].
			float normalizedX = Mathf.Repeat(worldPos + layerWidth / 2f, layerWidth) - (layerWidth / 2f);
			return -normalizedX;
		}
	
		protected virtual Vector2 UpdateScale()
		{
			float layerWidth = cam.MaxBounds.width;
			return new Vector2(layerWidth, layerWidth);
		}
	}
}
