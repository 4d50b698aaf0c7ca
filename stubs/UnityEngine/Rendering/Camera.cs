// Stand-in for the Unity engine: Camera, an orthographic view looking down +z (nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Camera()
		{
			orthographicSize = 5f;
			rect = new Rect(0f, 0f, 1f, 1f);
		}

		/// <summary>
		/// The first enabled live camera tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera cam in Object.LiveComponents<Camera>())
				{
					if (cam.enabled && cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; }

		/// <summary>
		/// Normalized viewport on the screen (0..1).
		/// </summary>
		public Rect rect { get; set; }

		/// <summary>
		/// Width over height of the viewport in pixels.
		/// </summary>
		public float aspect
		{
			get
			{
				float h = rect.height * Screen.height;
				return h > 0f ? rect.width * Screen.width / h : 1f;
			}
		}

		/// <summary>
		/// Pixels from the bottom left of the screen; z is the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			float vx = halfWidth != 0f ? local.x / (2f * halfWidth) + 0.5f : 0.5f;
			float vy = halfHeight != 0f ? local.y / (2f * halfHeight) + 0.5f : 0.5f;
			Rect r = rect;
			return new Vector3((r.x + vx * r.width) * Screen.width, (r.y + vy * r.height) * Screen.height, local.z);
		}
	}
}
