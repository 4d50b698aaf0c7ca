/*
 * Popup that describes the level's objective in words with a matching icon, slides in, waits, then
 * slides back out. UpdateData fills the icon and the localized description, and hides the popup if
 * the level has no condition. PlayAnimation plays the position tween forward. When it finishes,
 * OnEntered starts WaitTime, which counts waitTime down by realTimeDelta and then plays the tween
 * in reverse.
 */
using System.Collections;
using System.Linq;
using IxdaLia.Data;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    /// <summary>
    /// Inspector table entry that maps a condition type to the localization key of its description.
    /// </summary>
    [System.Serializable]
    public class ObjectiveText
    {
        public VictoryConditionType type;
        public string objectiveText;
    }

    public class ObjectivePopup : IgnoreTimeScale
    {
        public UILabel description;

        public ObjectiveIcon icon;

        public float waitTime;

        public ObjectiveText[] texts;

        private void Update()
        {
            // Refreshes realTimeDelta from the IgnoreTimeScale base each frame. WaitTime relies on
            // this value.
            this.UpdateRealTimeDelta();
        }

        public void UpdateData()
        {
            this.icon.UpdateData();

            var vc = GameManager.CurrentLevel.victoryCondition;

            this.gameObject.SetActive(vc != null && vc.type != VictoryConditionType.NONE);
            if (this.gameObject.activeSelf)
            {
                // First throws if no text entry matches the condition type.
                string txt = this.texts.First(ot => vc.type == ot.type).objectiveText;
                object param;

                if (vc.type == VictoryConditionType.GET_HIKER)
                {
                    param = vc.AsCaroneiroType.GetPrettyName();
                }
                else if (vc.type == VictoryConditionType.HIKER_COUNT)
                {
                    int num = vc.AsInt;
                    param = num;

                    // A count of one switches to a singular key. Example: key "obj-hikers" becomes
                    // "obj-hikers-single".
                    if (num == 1)
                    {
                        txt += "-single";
                    }
                }
                else
                {
                    // Other types pass their raw parameter string, lowercased, into the {0} slot.
                    param = vc.parameter.ToLower();
                }
                
                this.description.text = string.Format(txt.Localize(), param);
            }
        }

        public void PlayAnimation()
        {
            TweenPosition tween = this.GetComponent<TweenPosition>();
            tween.onFinished += OnEntered;
            tween.Play(true);
        }

        private void OnEntered(UITweener tween)
        {
            // Unsubscribing first keeps the reverse play, when it finishes, from calling OnEntered
            // again and looping.
            tween.onFinished -= OnEntered;
            this.StartCoroutine(this.WaitTime(tween));
        }

        private IEnumerator WaitTime(UITweener tween)
        {
            float time = this.waitTime;
            // The loop runs while time is at zero or above. Example: waitTime 2 with a delta of
            // 0.5 yields five frames (2, 1.5, 1, 0.5, 0) before time reaches -0.5.
            while (time >= 0.0f)
            {
                yield return null;
                time -= this.realTimeDelta;
            }

            tween.Play(false);
        }
    }
}
