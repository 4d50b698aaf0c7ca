/*
 * Maps a world x to a terrain height and slope angle: a stored block index finds the CurveBlock
 * spanning x, then its two neighbouring points are linearly interpolated.
 */
using UnityEngine;

namespace Mimeria.Terrain
{
	/// <summary>
	/// Returns information of point (activated function results, angle, world position)
	/// </summary>
	public sealed class CurveQuery
	{
		private Curve curve;
		/// <summary>
		/// Block index kept between calls, so each query starts from the block found last.
		/// </summary>
		private int current;

		public CurveQuery(Curve curve)
		{
			this.curve = curve;
		}
		
		public bool isValid { get { return this.curve != null; } }
		
		private CurveBlock GetBlock(float at)
		{
			if (!isValid)
				return null;
			
			CurveBlock block = curve[current];
			while (block != null && at < block.startPosition.x)
			{
				block = curve[current--];
			}
			while (block != null && at > block.endPosition.x)
			{
				block = curve[current++];
			}
			
			current = Mathf.Clamp(current, 0, curve.blockCount - 1);
			
			return block;
		}
		
		public void GetPointInfo(float at, out float height, out float angle)
		{
			CurveBlock block = this.GetBlock(at);
			
			// default values
			height = 0f;
			angle = 0f;
			
			if (block == null)
				return;
			
			// invalid range
			if (at < block.startPosition.x || at > block.endPosition.x)
				return;

			// precision
			int lastIndex = 0;
			int currIndex = 0;
			
			// Walks forward to the first point at or past at, leaving lastIndex one point behind.
			while (currIndex < block.pointCount - 1 && at > block[currIndex].x)
			{
				lastIndex = currIndex++;
			}
			
			// Equal indices mean at lies at or before the first point, so its height is used and
			// the angle stays 0.
			if (lastIndex == currIndex)
			{
				height = block[lastIndex].y;
				return;
			}
			
			// Example: points at x 11 and 12 with at 11.5 give posLerp 0.5 and the midpoint
			// height.
			float posLerp = Mathf.InverseLerp(block[lastIndex].x, block[currIndex].x, at);
			
			Vector2 last = block[lastIndex];
			Vector2 curr = block[currIndex];
			
			Vector2 diff = curr - last;
			
			// linear interpollation between both points
			height = Mathf.Lerp(last.y, curr.y, posLerp);
			
			// angle that point is being seen
			angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
		}
	}
}
