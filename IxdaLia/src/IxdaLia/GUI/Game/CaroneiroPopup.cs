/*
 * Plays a caroneiro popup. Show(caroneiro) stores the caroneiro's popup and effect prefabs and
 * then calls the base Show. OnShow spawns the animation, slides it in, plays it, slides it back
 * out, destroys it, and then passes the effect prefab to the game scene manager.
 */
using UnityEngine;
using System.Collections;

using IxdaLia.Game.Caroneiros.Effects;
using IxdaLia.Util;

namespace IxdaLia.GUI.Game {
    public class CaroneiroPopup : PopupBehaviour {
        public float transitionDuration;

        Animation animPrefab;
        CaroneiroEffect effectPrefab;

        protected override IEnumerator OnShow() {
            var anim = transform.AddChild(animPrefab);
            anim.SampleAt(0);

            var to = anim.transform.localPosition;
            // The start point lies below and to the right of the target; e.g. a target of (-50,
            // 30) gives a start of (50, -30).
            var from = to + new Vector3(Mathf.Abs(to.x), -Mathf.Abs(to.y)) * 2;

            var tp = TweenPosition.Begin(anim.gameObject, transitionDuration, from, to);
            yield return StartCoroutine(WaitTween(tp, true));

            yield return StartCoroutine(anim.Play(true));

            // The same tween run in reverse slides the animation back to its start point.
            yield return StartCoroutine(WaitTween(tp, false));

            Destroy(anim.gameObject);

            GameSceneManager.Current.OnFinishSlowdown(effectPrefab);
        }

        IEnumerator WaitTween(UITweener tween, bool forward) {
            tween.Play(forward);
            tween.Reset();
            while(tween.enabled) {
                yield return null;
            }
        }

        /// <summary>
        /// Use this rather than the plain Show, so that both prefabs are set before OnShow reads
        /// them.
        /// </summary>
        public void Show(CaroneiroBehaviour caroneiro) {
            animPrefab = caroneiro.popupPrefab;
            effectPrefab = caroneiro.effectPrefab;
            Show();
        }
    }
}
