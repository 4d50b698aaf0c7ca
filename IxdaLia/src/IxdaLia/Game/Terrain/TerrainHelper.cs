using UnityEngine;

namespace IxdaLia.Game.Terrain
{
	public static class TerrainHelper
	{
		/// <summary>
		/// Interpolates height and slope between the two hill points around at; points are assumed
		/// sorted by x.
		/// </summary>
		public static void GetPointInfo(Vector2[] hillpoints, float at, out float height, out float angle)
		{
			if(hillpoints.Length == 0)
			{
				height = 0f;
				angle = 0f;
				return;
			}
			
			int sup;
			int inf = 0;
			while(inf + 1 < hillpoints.Length && hillpoints[++inf].x < at);
			sup = Mathf.Max(inf - 1, 0);
			
			// Only a single point reaches here; the result is its height and a flat angle.
			if(sup == inf)
			{
				height = hillpoints[inf].y;
				angle = 0f;
				return;
			}
			
			float width = hillpoints[inf].x - hillpoints[sup].x;
			float delta = hillpoints[inf].y - hillpoints[sup].y;
			
			// Points sharing an x take the later point's height to avoid dividing by zero.
			if(width > 0)
			{
				float p = (at - hillpoints[sup].x) / width;
				height = Mathf.Lerp(hillpoints[sup].y, hillpoints[inf].y, p);
			}
			else
			{
				height = hillpoints[inf].y;
			}
			// Angle in degrees within [0, 360): a downward slope of -45 becomes 315.
			angle = Mathf.Repeat(Mathf.Atan2(delta, width) * Mathf.Rad2Deg, 360f);
		}
	}
}
