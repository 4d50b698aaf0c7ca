/*
 * On Awake, plays the head idle animation on the "model" child, if that child has an Animation
 * component.
 */
using UnityEngine;

namespace IxdaLia.Game.Caroneiros
{
    public class CaroneiroHeadBehaviour : MonoBehaviour
    {
        void Awake()
        {
            Animation anim = transform.Find("model").animation;
            if(anim)
            {
                anim.Play(CaroneiroConstants.ANIM_HEAD_IDLE);
            }
        }
    }
}
