/*
 * On click, logs a pause-menu analytics event whose action parameter is the actionValue set in the
 * inspector.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class PausePopupAnalytic : MonoBehaviour
    {
        public string actionValue;

        void OnClick()
        {
            AnalyticsManager.InGame.OnPauseAction.LogEvent(new FlurryEvent.Param("action", actionValue));
        }
    }
}
