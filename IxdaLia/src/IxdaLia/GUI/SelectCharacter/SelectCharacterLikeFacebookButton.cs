/*
 * On click, calls LikeFacebook on the BHUtil singleton.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
    public class SelectCharacterLikeFacebookButton : MonoBehaviour
    {
        private void OnClick()
        {
            BHUtil.Singleton.LikeFacebook();
        }
    }
}
