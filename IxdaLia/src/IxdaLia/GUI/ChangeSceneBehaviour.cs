/*
 * Loads the named scene when this object receives an OnClick message.
 */
using UnityEngine;

namespace IxdaLia.GUI {
    public class ChangeSceneBehaviour : MonoBehaviour {
        public string sceneName;

        void OnClick() {
            Application.LoadLevel(sceneName);
        }
    }
}
