/*
 * Builds the caroneiro summary for the win popup from the current scene's list of encountered
 * caroneiros, then reveals the entries one after another. Each CaroneiroType with at least one
 * encounter gets one grid entry, added in enum order. After starting each entry's Play, the
 * coroutine waits caroneiroInterval seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game.WinPopup
{
	public class WinCaroneirosSection : PopupSection
	{
		public UIGrid grid;
		public WinPopupCaroneiro itemPrefab;
		public float caroneiroInterval;

		protected override IEnumerator OnShow()
		{
		    List<WinPopupCaroneiro> caroneiros = new List<WinPopupCaroneiro>();
			foreach(CaroneiroType type in Enum.GetValues(typeof(CaroneiroType)))
			{
			    // Repeats are counted per type, so encountering A, B, A gives one entry for A with
			    // count 2 and one for B with count 1.
			    int count = GameSceneManager.Current.EncounteredCaroneiros.Count(tp => tp == type);
			    if(count > 0)
			    {
			        WinPopupCaroneiro entry = grid.transform.AddChild(itemPrefab);
			        entry.SetCaroneiro(type, count);
			        caroneiros.Add(entry);
			    }
			}
		    foreach(WinPopupCaroneiro c in caroneiros)
		    {
                c.Play();
		        yield return new WaitForSeconds(caroneiroInterval);
		    }
		}
	}
}
