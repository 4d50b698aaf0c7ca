using UnityEngine;

namespace IxdaLia.GUI.Game
{
    /// <summary>
    /// Removes itself if there is no UILabel; otherwise it writes the score every frame.
    /// </summary>
    public class ScoreLabel : MonoBehaviour
    {
        private UILabel scoreLabel;

        void Start()
        {
            scoreLabel = GetComponent<UILabel>();

            if (!scoreLabel)
            {
                // Destroy waits for the end of the frame, so Update must not run meanwhile.
                enabled = false;
                Destroy(this);
            }
        }

        void Update()
        {
            scoreLabel.text = string.Format("{0}",
                GameSceneManager.Current.Score);
        }
    }
}
