/*
 * Plays one star animation for each star earned in the current level, waiting delay seconds after
 * each.
 */
using System.Collections;
using IxdaLia.GUI.Tweens;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game.WinPopup
{
	public class WinStarsSection : PopupSection
	{
		public float delay;
		public Animation[] stars;

		public override void Awake()
		{
			// Star poses are sampled at time 0 before the base Awake runs.
			foreach(Animation a in stars) a.SampleAt(0f);
			base.Awake();
		}

		protected override IEnumerator OnShow()
		{
			// A count of 5 with 3 animations plays 3, and a negative count plays none.
			int limit = Mathf.Clamp(GameSceneManager.Current.GetStars(), 0, stars.Length);
			for(int i = 0; i < limit; i++)
			{
                stars[i].Play();
				yield return new WaitForSeconds(delay);
			}
		}
	}
}
