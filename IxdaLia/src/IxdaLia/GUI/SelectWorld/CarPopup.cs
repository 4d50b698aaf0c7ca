/*
 * Slides in a popup showing a world's car and fades in its overlay. It is hidden at once on wake.
 * Show fills in the localized name and sprite, then plays both tweens forward; Hide plays them
 * backward.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectWorld
{
	public class CarPopup : MonoBehaviour
	{
		public UILabel carName;
		public UISprite carSprite;
		public GameObject overlay;

		private void Awake()
		{
		    Hide(true);
		}

		public void Show(Data.WorldInfo info)
		{
			carName.text = info.carName.Localize();
			carSprite.spriteName = info.carSprite;
			carSprite.MakePixelPerfect();
		    overlay.SetActive(true);
			GetComponent<TweenPosition>().Play(true);
			overlay.GetComponent<TweenAlpha>().Play(true);
        }

		public void Hide()
		{
		    Hide(false);
		}

		public void Hide(bool immediate)
		{
            if(immediate)
            {
                // An immediate hide snaps both tweens to their start and deactivates the overlay
                // at once.
                GetComponent<TweenPosition>().Sample(0f, true);
                overlay.GetComponent<TweenAlpha>().Sample(0f, true);
                overlay.SetActive(false);
            }
            else
            {
                GetComponent<TweenPosition>().Play(false);
                UITweener tween = overlay.GetComponent<TweenAlpha>();
                // The overlay is deactivated only after the fade-out ends, and the handler removes
                // itself when it runs.
                tween.onFinished += OnFinishAlpha;
                tween.Play(false);
            }
		}

        private void OnFinishAlpha(UITweener tween)
        {
            tween.onFinished -= OnFinishAlpha;
            overlay.SetActive(false);
        }
	}
}
