/*
 * Base for popups that hide the HUD while shown and restore it when hidden. Show and Hide either
 * take the immediate path through the *Immediate hooks, or run the OnShow and OnHide coroutines.
 * The object is deactivated only after OnHide has finished.
 */
using System.Collections;
using UnityEngine;

namespace IxdaLia.GUI
{
    public abstract class PopupBehaviour : MonoBehaviour
    {
        public void Show()
        {
            this.Show(false);
        }

        public void Show(bool immediate)
        {
            GameSceneManager.Current.HideHUD(immediate);

            this.gameObject.SetActive(true);
            // The popup is recentred each time it is shown.
            this.transform.localPosition = Vector3.zero;

            if (immediate)
            {
                this.OnShowImmediate();
            }
            else if (this.gameObject.activeInHierarchy)
            {
                this.StartCoroutine(this.OnShow());
            }
        }

        public void Hide()
        {
            this.Hide(false);
        }

        public void Hide(bool immediate)
        {
            GameSceneManager.Current.ShowHUD(immediate);

            // An object inactive in the hierarchy cannot run the hide coroutine, so it takes the
            // immediate path.
            if (immediate || !this.gameObject.activeInHierarchy)
            {
                this.OnHideImmediate();
                this.gameObject.SetActive(false);
            }
            else
            {
                this.StartCoroutine(this.InnerHide(immediate));
            }
        }

        private IEnumerator InnerHide(bool immediate)
        {
            yield return this.StartCoroutine(this.OnHide());
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hooks for subclasses. They are empty by default, and the coroutines end at once.
        /// </summary>
        protected virtual void OnShowImmediate()
        {
        }

        protected virtual void OnHideImmediate()
        {
        }

        protected virtual IEnumerator OnShow()
        {
            yield break;
        }

        protected virtual IEnumerator OnHide()
        {
            yield break;
        }
    }
}
