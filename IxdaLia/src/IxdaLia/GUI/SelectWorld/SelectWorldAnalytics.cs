/*
 * Sends the world-select touch event with the selection and the lock state of every world.
 */
using IxdaLia.Manager;

namespace IxdaLia.GUI.SelectWorld
{
    public static class SelectWorldAnalytics
    {
        #region Public Methods

        public static void LogBack()
        {
            Log(null);
        }

        public static void LogWorld(Data.WorldInfo world)
        {
            Log(world);
        }

        #endregion

        #region Private Methods

        private static void Log(Data.WorldInfo world)
        {
            Data.WorldInfo[] worlds = GameManager.GameInfo.worlds;
            // One slot for each world plus one for the selection, so 3 worlds give 4 parameters.
            FlurryEvent.Param[] param = new FlurryEvent.Param[worlds.Length + 1];
            // The selection is "id:name", or "back" when no world was chosen.
            param[0] = new FlurryEvent.Param("selected", world != null ? world.worldId + ":" + world.worldName : "back");
            for(int i = 0; i < worlds.Length; i++)
            {
                Data.WorldInfo info = worlds[i];
                string name = info.worldId + ":" + info.worldName;
                string state = info.IsUnlocked ? "unlocked" : "locked";
                // Each world is its own parameter, keyed by "id:name", with the value "locked" or
                // "unlocked".
                param[i + 1] = new FlurryEvent.Param(name, state);
            }
            AnalyticsManager.SelectWorld.OnTouch.LogEvent(param);
        }

        #endregion
    }
}
