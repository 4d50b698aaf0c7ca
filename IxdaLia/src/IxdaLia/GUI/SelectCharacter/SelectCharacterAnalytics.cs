/*
 * Counts character-screen touches from wake and attaches that count, the current avatar and the
 * chest and legs rows to the back and play events.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	public class SelectCharacterAnalytics : MonoBehaviour
	{
		private int touchCount;

		private void Awake()
		{
			// The count starts at zero each time the component wakes, so each visit is counted on
			// its own.
			touchCount = 0;
		}

		public void OnTouch()
		{
			touchCount++;
		}

		public void LogBack()
		{
			Log(AnalyticsManager.SelectCharacter.OnBack);
		}

		public void LogPlay()
		{
			Log(AnalyticsManager.SelectCharacter.OnPlay);
		}

		private void Log(FlurryEvent evt)
		{
			evt.LogEvent(new FlurryEvent.Param("touchCount", touchCount),
						new FlurryEvent.Param("avatar", GameManager.Character.Type),
						new FlurryEvent.Param("topCloth", GameManager.Character.CurrentChest),
						new FlurryEvent.Param("bottomCloth", GameManager.Character.CurrentLegs));
		}
	}
}
