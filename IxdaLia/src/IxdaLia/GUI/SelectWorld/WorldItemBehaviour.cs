/*
 * Sets up one world button in the world-selection grid from a WorldInfo. It decides whether the
 * world is locked, fills the star-requirement label, sets the world and lock sprites, and poses
 * the lock animation. When asked to play the unlock, it runs the lock animation and fades the lock
 * sprites out over the clip length. A coroutine then asks the enclosing WorldPanelController to
 * show its popup. Clicking an unlocked item stores the world as current and loads the
 * level-selection scene.
 */
using UnityEngine;
using System.Collections;
using IxdaLia.Util;
using IxdaLia.Manager;
using IxdaLia.Data;

namespace IxdaLia.GUI.SelectWorld {

	/// <summary>
	/// Render Sprites and update Texts for each WorldInfo passed in.
	/// </summary>
	public class WorldItemBehaviour : MonoBehaviour {
	
		public UIButton button;
		public string starsLabel;
		public UILabel buttonLabel;
		public UISprite image;
		public UISprite lockOverlay;
		public UISprite lockHorizontal;
		public UISprite lockTransversal;
		public GameObject comingSoon;
	
		public Animation lockAnim;
		public UISprite[] lockEffect;
	
		private WorldInfo info;
		private bool locked;
	
		public void SetWorldInfo (WorldInfo info, bool playUnlock) {
			
			this.info = info;
			
			// Zero-padded and one-based, so worldId 0 becomes "01" and the object is named "World
			// 01".
			var worldNumber = string.Format("{0:00}", info.worldId + 1);
			name = string.Format("World {0}", worldNumber);
			
			
			// A coming-soon world counts as locked even if it is unlocked, and it never plays the
			// unlock animation.
			locked = info.isComingSoon || !info.IsUnlocked;
			playUnlock = !info.isComingSoon && playUnlock;
			
			button.isEnabled = !locked;
			
			// Only worlds that are locked and not coming soon show the requirement. The localized
			// label is used as a format string, with starsToUnlock as its argument.
			if (!info.isComingSoon && !info.IsUnlocked) {
				buttonLabel.text = string.Format(starsLabel.Localize(), info.starsToUnlock);
			}
			
			// The lock sprites stay visible during an unlock so that the tweens below can fade
			// them out.
			lockOverlay.enabled = locked || playUnlock;
			lockHorizontal.enabled = locked || playUnlock;
			lockTransversal.enabled = locked || playUnlock;
			
			image.spriteName = info.imageName;
			lockHorizontal.spriteName = info.lockHorizontalName;
			lockTransversal.spriteName = info.lockTransversalName;
			
			lockHorizontal.MakePixelPerfect();
			lockTransversal.MakePixelPerfect();
			
			comingSoon.SetActive(info.isComingSoon);
				
			foreach (var spr in lockEffect) {
				spr.enabled = !locked && playUnlock;			
			}
			
			// Locked items and items about to unlock are posed at the start of the lock animation;
			// open items are posed at 1.
			if (locked || playUnlock) {
				lockAnim.SampleAt(0);
			}
			else {
				lockAnim.SampleAt(1);
			}

			if (playUnlock) {			
				lockAnim.Play();
				TweenAlpha.Begin(lockOverlay.gameObject, lockAnim.clip.length, 0f);
				TweenAlpha.Begin(lockHorizontal.gameObject, lockAnim.clip.length, 0f);
				TweenAlpha.Begin(lockTransversal.gameObject, lockAnim.clip.length, 0f);
				StartCoroutine(WarnParent());
			}
			
		}
	
		private IEnumerator WarnParent() {
			
			// Waits the same clip length the alpha tweens use, so the popup appears once the
			// unlock effect is over.
			yield return new WaitForSeconds(lockAnim.clip.length);
			
			var parent = NGUITools.FindInParents<WorldPanelController>(this.gameObject);
			parent.ShowPopup();
		}
		
		/// <summary>
		/// NGUI delegate
		/// </summary>
		public void OnClick () {
			// Locked and coming-soon items ignore clicks; their button is also disabled in
			// SetWorldInfo.
			if (!locked) {
				GameManager.CurrentWorld = info;
				
				SelectWorldAnalytics.LogWorld(info);
				
				Application.LoadLevel("SelectLevel");
			}
		}
	}
}
