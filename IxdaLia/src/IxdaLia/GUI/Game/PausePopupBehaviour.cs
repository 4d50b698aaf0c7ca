/*
 * Pause popup that, on showing, refreshes the objective summary and the score and coin labels,
 * then plays its enter animation. On hiding, it plays the leave animation and only then unpauses
 * the game. The immediate variants jump the animations to their end pose instead of playing them.
 */
using System.Collections;
using IxdaLia.GUI.Game.Objectives;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class PausePopupBehaviour : PopupBehaviour
    {
        public string enterAnim, leaveAnim;

        public UILabel scoreLabel, coinsLabel;

        public StaticObjectiveIcon objective;

        void Awake()
        {
            // Starts in the first frame of the enter animation, so the popup is in its pre-entry
            // pose before it is first shown.
            this.animation.SampleAt(this.enterAnim, 0);
        }

        protected override void OnShowImmediate()
        {
            // False marks the level as unfinished, so an undecided objective keeps showing its
            // count.
            objective.UpdateData(false);
            this.animation.SampleAt(this.enterAnim, 1);
        }

        protected override void OnHideImmediate()
        {
            this.animation.SampleAt(this.leaveAnim, 1);
        }

        protected override IEnumerator OnShow()
        {
            objective.UpdateData(false);

            this.scoreLabel.text = string.Format("{0}",
                GameSceneManager.Current.Score);

            this.coinsLabel.text = string.Format("{0}",
                GameSceneManager.Current.Coins);

            yield return this.StartCoroutine(this.animation.Play(this.enterAnim, true));
        }

        protected override IEnumerator OnHide()
        {
            yield return this.StartCoroutine(this.animation.Play(this.leaveAnim, true));
            // Unpausing waits until the leave animation has finished.
            GameSceneManager.Current.OnUnpause();
        }
    }
}
