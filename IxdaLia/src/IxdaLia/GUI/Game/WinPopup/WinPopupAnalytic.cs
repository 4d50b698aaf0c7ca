/*
 * On click, logs an end-screen analytics event with actionValue and "yes" or "no", taken from the
 * enclosing WinPopupBehaviour's DidWin.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.WinPopup
{
	public class WinPopupAnalytic : MonoBehaviour
	{
		public string actionValue;

		private void OnClick()
		{
			AnalyticsManager.InGame.OnEndScreenAction.LogEvent(
					new FlurryEvent.Param("action", actionValue),
					new FlurryEvent.Param("levelCompleted", NGUITools.FindInParents<WinPopupBehaviour>(gameObject).DidWin ? "yes" : "no"));
		}
	}
}
