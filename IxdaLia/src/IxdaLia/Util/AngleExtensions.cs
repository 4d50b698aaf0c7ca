using UnityEngine;

namespace IxdaLia.Util
{
	/// <summary>
	/// Angles in degrees, counter-clockwise from +x.
	/// </summary>
	public static class AngleExtensions
	{
		/// <summary>
		/// E.g. (0, 1) gives 90 and (-1, 0) gives 180; the zero vector gives 0.
		/// </summary>
		public static float Vector2ToAngle(this Vector2 v)
		{
			return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// The unit vector of the angle; e.g. 90 gives (0, 1).
		/// </summary>
		public static Vector2 AngleToVector2(this float angle)
		{
			float rad = angle * Mathf.Deg2Rad;
			return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
		}
	}
}
