/*
 * When clicked, asks the current game scene to pause.
 */
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class PauseButton : MonoBehaviour
    {
        private void OnClick()
        {
            GameSceneManager.Current.OnPause();
        }
    }
}
