/*
 * Toggle button bound to the music option; each change also refreshes the mute state through
 * SoundManager.UpdateMute.
 */
using IxdaLia.Manager;

namespace IxdaLia.GUI {
    public class MuteMusicButton : ToggleButton {
        public override bool IsActive {
            get { return GameManager.Options.IsMusicActive; }
            set {
                GameManager.Options.IsMusicActive = value;
                SoundManager.UpdateMute();
            }
        }
    }
}
