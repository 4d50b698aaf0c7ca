/*
 * Shows the normal button when the player counts as having liked, and the like button otherwise.
 * Players who have not customized yet count as having liked. It checks again on start, on losing
 * focus and on resuming from pause.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
    public class FacebookLikeController : MonoBehaviour
    {
        public GameObject likeButton;
        public GameObject normalButton;

        private void Start()
        {
            UpdateButtons();
        }

        private void OnApplicationFocus(bool focused)
        {
            if(!focused) UpdateButtons();
        }

        private void OnApplicationPause(bool paused)
        {
            if(!paused) UpdateButtons();
        }

        private void UpdateButtons()
        {
            bool liked = !GameManager.Options.HasCustomized || BHUtil.Singleton.LikedFacebook();
            likeButton.SetActive(!liked);
            normalButton.SetActive(liked);
        }
    }
}
