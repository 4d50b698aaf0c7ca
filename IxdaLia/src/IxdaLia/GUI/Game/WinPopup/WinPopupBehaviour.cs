/*
 * Runs the end-of-level popup. It sets the title, particles, flags and kid models from DidWin,
 * plays the popup animation, then shows the result sections in turn, so DidWin must be set before
 * the popup shows. On a win, the caroneiro section appears only if something was encountered and
 * the stars section only if stars were earned; each is held for sectionInterval before leaving.
 * The score section comes last and stays. On a loss, only the lose section is entered.
 */
using System.Collections;
using IxdaLia.GUI.Game.Objectives;
using IxdaLia.GUI.SelectCharacter;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game.WinPopup
{
	public class WinPopupBehaviour : PopupBehaviour
	{
		public UILabel title;
		public string titleWin, titleLose;
		public StaticObjectiveIcon objective;
		public ParticleEmitter particleEffect;
        public PopupSection caroneirosSection;
        public PopupSection starsSection;
        public PopupSection scoreSection;
        public PopupSection loseSection;
        public GameObject flags;
		public KidModelController[] winKids, loseKids;
		public float sectionInterval;

		public bool DidWin { get; set; }

		private void Awake()
		{
			// Samples the popup animation at time 0, so it starts from its first frame.
			animation.SampleAt(0f);
		}

		protected override IEnumerator OnShow()
		{
			objective.UpdateData(true);
			title.text = DidWin ? titleWin.Localize() : titleLose.Localize();
			particleEffect.emit = DidWin;

            // The sections are prepared and hidden up front; each one comes back through its own
            // Enter call later in this coroutine.
            caroneirosSection.Setup();
            starsSection.Setup();
            scoreSection.Setup();

            caroneirosSection.gameObject.SetActive(false);
            starsSection.gameObject.SetActive(false);
            scoreSection.gameObject.SetActive(false);

		    flags.SetActive(DidWin);
			// Only the kid set that matches the outcome is active; the other set is deactivated
			// without refreshing its clothes.
			foreach(KidModelController kid in winKids)
			{
				kid.gameObject.SetActive(DidWin);
			    if(DidWin) kid.UpdateData();
			}
			foreach(KidModelController kid in loseKids)
			{
				kid.gameObject.SetActive(!DidWin);
			    if(!DidWin) kid.UpdateData();
			}

			// Waits for the whole popup animation to finish before any section appears.
			yield return StartCoroutine(animation.Play(true));

		    if(DidWin)
		    {
		        if(GameSceneManager.Current.EncounteredCaroneiros.Count > 0)
                {
                    yield return caroneirosSection.Enter();
		            yield return new WaitForSeconds(sectionInterval);
		            yield return caroneirosSection.Leave();
		        }
		        if(GameManager.GetLevelStars() > 0)
                {
		            yield return starsSection.Enter();
		            yield return new WaitForSeconds(sectionInterval);
		            yield return starsSection.Leave();
		        }
		        yield return scoreSection.Enter();
		    }
            else yield return loseSection.Enter();
		}
	}
}
