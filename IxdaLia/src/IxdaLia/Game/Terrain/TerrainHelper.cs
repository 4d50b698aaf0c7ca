/*
 * Reads terrain height and slope at x from an ordered list of hill points.
 */
using UnityEngine;

namespace IxdaLia.Game.Terrain
{
	public static class TerrainHelper
	{
		public static void GetPointInfo(Vector2[] hillpoints, float at, out float height, out float angle)
		{
			if(hillpoints.Length == 0)
			{
				height = 0f;
				angle = 0f;
				return;
			}
			
			int prev;
			int next = 0;
			while(next + 1 < hillpoints.Length && hillpoints[++next].x < at);
			prev = Mathf.Max(next - 1, 0);
			
			// Reached only with a single point: its height, with a flat angle.
			if(prev == next)
			{
				height = hillpoints[next].y;
				angle = 0f;
				return;
			}
			
			float width = hillpoints[next].x - hillpoints[prev].x;
			float delta = hillpoints[next].y - hillpoints[prev].y;
			
			if(width > 0)
			{
				float p = (at - hillpoints[prev].x) / width;
				// Lerp clamps, so x beyond either end reads the end height. For example, points
				// (0,0) and (10,5) at 4 give p 0.4 and height 2.
				height = Mathf.Lerp(hillpoints[prev].y, hillpoints[next].y, p);
			}
			else
			{
				height = hillpoints[next].y;
			}
			// Repeat maps the slope into [0, 360): a rise of 5 over 10 gives about 26.6, and a
			// fall gives about 333.4.
			angle = Mathf.Repeat(Mathf.Atan2(delta, width) * Mathf.Rad2Deg, 360f);
		}
	}
}
