using System;
using UnityEngine;
using IxdaLia.Util;

namespace IxdaLia.GUI.Tweens {
	
	/// <summary>
	/// Custom tween for animating float values.
	/// The difference of this to other packages is that I updated
	/// the <code>setter</code> field to a lambda instead, which
	/// makes more sense and allows tween sequencing.
	/// </summary>
	public sealed class FloatTween : UITweener {

		float from, to;
		
		Action<float> setter;
		
		protected override void OnUpdate (float factor, bool isFinished) {
			// factor runs from 0 to 1 over the duration, so the setter gets values from from to
			// to.
			setter(Mathf.Lerp(from, to, factor));
			
			if (isFinished) {
				// Only the tween component is removed when it finishes, not the GameObject.
				Destroy(this);
			}
		}
		
		public static FloatTween Begin (GameObject go, Action<float> setter, float from, float to, float duration) {
			// The setter is assigned after Begin, so it must be set before the first update runs.
			var tween = Begin<FloatTween>(go, duration); 
			tween.from = from;
			tween.to = to;
			
			tween.setter = setter;
			
			return tween;
		}
	}
	
}
