/*
 * Plays the assigned clip through SoundManager when an OnClick message reaches this object.
 */
using UnityEngine;

using IxdaLia.Manager;

namespace IxdaLia.GUI {
    public sealed class ButtonSound : MonoBehaviour {
        public AudioClip sound;

        void OnClick() {
            SoundManager.PlayEffect(sound);
        }
    }
}
