/*
 * On click, logs a pause action for music together with the music option's on or off state at that
 * moment.
 */
using IxdaLia.Manager;
using UnityEngine;

public class PauseMusicAnalytic : MonoBehaviour
{
    void OnClick()
    {
        AnalyticsManager.InGame.OnPauseAction.LogEvent(new FlurryEvent.Param("action", "music"),
            new FlurryEvent.Param("state", GameManager.Options.IsMusicActive ? "on" : "off"));
    }
}
