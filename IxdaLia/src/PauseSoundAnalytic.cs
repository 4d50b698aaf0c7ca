/*
 * On click, logs a pause action for sound together with the sound option's on or off state at that
 * moment.
 */
using IxdaLia.Manager;
using UnityEngine;

public class PauseSoundAnalytic : MonoBehaviour
{
    void OnClick()
    {
        AnalyticsManager.InGame.OnPauseAction.LogEvent(new FlurryEvent.Param("action", "sound"),
            new FlurryEvent.Param("state", GameManager.Options.IsSoundActive ? "on" : "off"));
    }
}
