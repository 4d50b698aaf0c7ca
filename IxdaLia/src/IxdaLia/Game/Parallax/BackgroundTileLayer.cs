/*
 * Parallax layer that stays put horizontally and is stretched each frame to the camera's current
 * visible width and height.
 */
using UnityEngine;

namespace IxdaLia.Game.Parallax
{
	[ExecuteInEditMode]
	public class BackgroundTileLayer : ParallaxLayer
	{
		protected override bool doUpdatePosition
		{
			get
			{
				return false;
			}
		}
	
		protected override Vector2 UpdateScale()
		{
			Rect bounds = cam.CurrentBounds;
			return new Vector2(bounds.width, bounds.height);
		}
	}
}
