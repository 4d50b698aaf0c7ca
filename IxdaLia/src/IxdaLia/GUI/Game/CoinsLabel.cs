/*
 * Each frame, shows the current scene's coin count on the UILabel of the same object. If there is
 * no such label, the component removes itself.
 */
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class CoinsLabel : MonoBehaviour
    {
        private UILabel coinsLabel;

        void Start()
        {
            coinsLabel = GetComponent<UILabel>();

            if (!coinsLabel)
            {
                Destroy(this);
            }
        }

        void Update()
        {
            coinsLabel.text = string.Format("{0}",
                GameSceneManager.Current.Coins);
        }
    }
}
