/*
 * Toggle button bound to the sound option; each change also refreshes the mute state through
 * SoundManager.UpdateMute.
 */
using IxdaLia.Manager;

namespace IxdaLia.GUI {
    public class MuteSoundButton : ToggleButton {
        public override bool IsActive {
            get { return GameManager.Options.IsSoundActive; }
            set {
                GameManager.Options.IsSoundActive = value;
                SoundManager.UpdateMute();
            }
        }
    }
}
