/*
 * Base for two-state buttons. Subclasses supply IsActive, and each click flips it, swaps the
 * target sprite and plays the matching sound.
 */
using UnityEngine;

using IxdaLia.Manager;

namespace IxdaLia.GUI {
    public abstract class ToggleButton : MonoBehaviour {
        public UISprite target;

        public string activeSprite;
        public AudioClip activeSound;

        public string inactiveSprite;
        public AudioClip inactiveSound;

        public abstract bool IsActive { get; set; }

        public void Awake() {
            // Matches the sprite to the stored state at load, before any click.
            target.spriteName = IsActive ? activeSprite : inactiveSprite;
        }

        public void OnClick() {
            IsActive = !IsActive;

            // Reads IsActive again after setting it, so the sprite and sound follow whatever the
            // subclass actually stored.
            target.spriteName = IsActive ? activeSprite : inactiveSprite;
            SoundManager.PlayEffect(IsActive ? activeSound : inactiveSound);
        }
    }
}
