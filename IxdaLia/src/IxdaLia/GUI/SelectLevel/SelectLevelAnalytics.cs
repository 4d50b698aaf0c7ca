/*
 * Sends the level-select touch event with the chosen level as "world:level", or "back". It also
 * sends the first locked level of the current world, or "none".
 */
using IxdaLia.Manager;

namespace IxdaLia.GUI.SelectLevel
{
	public static class SelectLevelAnalytics
	{
		#region Public Methods

		public static void LogBack()
		{
			Log(null);
		}

		public static void LogLevel(Data.LevelInfo level)
		{
			Log(level);
		}

		#endregion

		#region Private Methods

		private static void Log(Data.LevelInfo level)
		{
			var currentWorld = GameManager.CurrentWorld;
			Data.LevelInfo nextLockedLevel = null;
			// Levels are scanned in list order, so the first one that is not unlocked is reported,
			// for example "1:3" for world 1, level 3.
			foreach(var lvl in currentWorld.levels)
			{
				if(!lvl.IsUnlocked)
				{
					nextLockedLevel = lvl;
					break;
				}
			}
			AnalyticsManager.SelectLevel.OnTouch.LogEvent(
				new FlurryEvent.Param("selected", level != null ? level.worldId + ":" + level.levelId : "back"),
				new FlurryEvent.Param("nextLockedLevel", nextLockedLevel != null ? nextLockedLevel.worldId + ":" + nextLockedLevel.levelId : "none")
			);
		}

		#endregion
	}
}
