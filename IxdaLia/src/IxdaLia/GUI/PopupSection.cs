/*
 * Panel that plays an optional enter clip when activated and an optional leave clip before
 * deactivating. Awake makes sure an Animation component exists, registers both clips under their
 * names, and poses the section at the start of its enter clip. Enter returns a Coroutine that
 * callers can yield on, and it runs OnShow after the enter clip.
 */
using System.Collections;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI
{
    public class PopupSection : MonoBehaviour
    {
        public AnimationClip enterClip, leaveClip;

        public virtual void Awake()
        {
            var anim = animation;
            if (!animation)
            {
                anim = gameObject.AddComponent<Animation>();
            }

            if (leaveClip)
            {
                anim.AddClip(leaveClip, leaveClip.name);
            }

            if (enterClip)
            {
                anim.AddClip(enterClip, enterClip.name);
                // Sampling at the start keeps the section in its pre-entry pose until Enter plays
                // the clip.
                anim.SampleAt(enterClip.name, 0);
            }
        }
        
        public Coroutine Enter()
        {
            gameObject.SetActive(true);
            // The object is activated before the coroutine starts, because coroutines need an
            // active object.
            return StartCoroutine(OnEnter());
        }

        public Coroutine Leave()
        {
            if (gameObject.activeInHierarchy)
            {
                return StartCoroutine(OnLeave());
            }

            // An inactive section has nothing to animate, so Leave returns null.
            return null;
        }

        private IEnumerator OnEnter()
        {
            if (enterClip)
            {
                yield return StartCoroutine(animation.Play(enterClip.name, true));
            }

            // OnShow starts only after the enter clip's coroutine has ended.
            yield return StartCoroutine(OnShow());
        }

        private IEnumerator OnLeave()
        {
            if (leaveClip)
            {
                yield return StartCoroutine(animation.Play(leaveClip.name, true));
            }

            gameObject.SetActive(false);
        }

        public virtual void Setup()
        {
        }

        protected virtual IEnumerator OnShow()
        {
            yield break;
        }
    }
}
