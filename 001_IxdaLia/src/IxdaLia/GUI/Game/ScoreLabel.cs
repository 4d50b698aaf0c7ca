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
