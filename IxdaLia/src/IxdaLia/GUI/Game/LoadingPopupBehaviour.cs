/*
 * A popup that uses PopupBehaviour's show and hide unchanged, with all of the empty default hooks.
 */
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class LoadingPopupBehaviour : PopupBehaviour
    {
    }
}
