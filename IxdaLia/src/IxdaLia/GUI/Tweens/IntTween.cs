/*
 * Tweens an integer by lerping from `from` to `to` with the tweener's factor and flooring the
 * result before passing it to the setter lambda. The component destroys itself when the tween
 * finishes.
 */
using System;
using UnityEngine;
using IxdaLia.Util;

namespace IxdaLia.GUI.Tweens {

	/// <summary>
	/// @see FloatTween
	/// </summary>
	public sealed class IntTween : UITweener {

		int from, to;
		
		Action<int> setter;
		
		protected override void OnUpdate (float factor, bool isFinished) {
			setter(Mathf.FloorToInt(Mathf.Lerp(from, to, factor)));
			
			if (isFinished) {
				Destroy(this);
			}
		}
		
		public static IntTween Begin (GameObject go, Action<int> setter, int from, int to, float duration) {
			var tween = Begin<IntTween>(go, duration); 
			tween.from = from;
			tween.to = to;
			
			tween.setter = setter;
			
			return tween;
		}
	}
	
}
