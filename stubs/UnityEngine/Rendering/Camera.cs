// Stand-in for the Unity engine: Camera, an orthographic view looking down +z (nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float fixedAspect;
		bool aspectSet;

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

		public int pixelWidth
		{
			get { return (int)(rect.width * Screen.width); }
		}

		public int pixelHeight
		{
			get { return (int)(rect.height * Screen.height); }
		}

		/// <summary>
		/// Width over height: the viewport's in pixels unless set.
		/// </summary>
		public float aspect
		{
			get
			{
				if (aspectSet)
					return fixedAspect;
				float h = rect.height * Screen.height;
				return h > 0f ? rect.width * Screen.width / h : 1f;
			}
			set
			{
				fixedAspect = value;
				aspectSet = true;
			}
		}

		public void ResetAspect()
		{
			aspectSet = false;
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

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = rect;
			float pw = r.width * Screen.width, ph = r.height * Screen.height;
			float vx = pw != 0f ? (position.x - r.x * Screen.width) / pw : 0.5f;
			float vy = ph != 0f ? (position.y - r.y * Screen.height) / ph : 0.5f;
			Vector3 local = new Vector3((vx - 0.5f) * 2f * orthographicSize * aspect, (vy - 0.5f) * 2f * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
