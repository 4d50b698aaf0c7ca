/*
 * Shows one caroneiro on the win popup. SetCaroneiro places the current world's win model for the
 * type in container and sets the count label. Play later runs the entry animation, then the child
 * particle systems.
 */
using System.Collections.Generic;
using System.Linq;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game.WinPopup
{
    [RequireComponent(typeof(Animation))]
	public class WinPopupCaroneiro : MonoBehaviour
	{
		public Transform container;
		public UILabel counter;

        public void SetCaroneiro(CaroneiroType type, int count)
        {
            // First throws InvalidOperationException when the current world has no caroneiro of
            // this type.
            CaroneiroBehaviour caroneiro = GameManager.CurrentWorld.caroneiros.First(cb => cb.type == type);
            container.AddChild(caroneiro.winCaroneiro);
            // The label shows only for repeats, for example "3 x" for a count of 3; a single
            // encounter shows no counter.
            counter.enabled = count > 1;
            counter.text = string.Format("{0} x", count);
            animation.SampleAt(0f);
        }

	    public void Play()
	    {
	        StartCoroutine(DoPlay());
	    }

	    private IEnumerator<YieldInstruction> DoPlay()
        {
            animation.Play();
            // The particles start only after the full clip length has passed.
            yield return new WaitForSeconds(animation.clip.length);
            foreach(ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
                particle.Play();
        }
	}
}
