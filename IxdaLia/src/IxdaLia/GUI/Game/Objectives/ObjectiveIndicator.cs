/*
 * Shows the level's objective during play and resolves it as a win or a loss. UpdateData picks the
 * icon and creates the state for the condition type. Update then ticks that state, and the state
 * writes the remaining count into smallText or bigText and calls OnSuccess or OnFail. Either call
 * plays an effect and clears the state, so later encounters and level-end calls do nothing.
 * OnFinishLevel counts an objective still unresolved at the end as a failure.
 */
using System.Linq;
using IxdaLia.Data;
using IxdaLia.FSM;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.Game.Objectives
{
    public class ObjectiveIndicator : MonoBehaviour
    {
        public UISprite icon;

        public UISprite caroneiro;

        public UILabel smallText, bigText;

        public UISpriteAnimation winEffect, loseEffect;

        public ConditionIcon[] conditionIcons;

        public CaroneiroIcon[] caroneiroIcons;

        /// <summary>
        /// Holds the active objective state. Its Entity is this indicator, which the states use to
        /// reach the labels and report results.
        /// </summary>
        private FiniteStateMachine<ObjectiveIndicator, BaseObjectiveState> FSM;

        void Awake()
        {
            this.FSM = new FiniteStateMachine<ObjectiveIndicator, BaseObjectiveState>(this);

            // The effects stay hidden until PlayEffect turns one of them on.
            this.winEffect.gameObject.SetActive(false);
            this.loseEffect.gameObject.SetActive(false);
        }

        void Update()
        {
            this.FSM.Update();
        }

        public void OnEncounterCaroneiro(CaroneiroType type)
        {
            if (this.FSM.CurrentState != null)
                this.FSM.CurrentState.OnEncounterCaroneiro(type);
        }

        /// <summary>
        /// A state still running at the end of the level means the objective was never met, so it
        /// counts as a failure.
        /// </summary>
        public void OnFinishLevel()
        {
            if (this.FSM.CurrentState != null)
            {
                this.OnFail();
            }
        }

        public void OnFail()
        {
            this.PlayEffect(false);
            // Clearing the state ends the objective, so it cannot also resolve the other way
            // later.
            this.FSM.ChangeState(null);
        }

        public void OnSuccess()
        {
            this.PlayEffect(true);
            this.FSM.ChangeState(null);
        }

        private void PlayEffect(bool win)
        {
            this.smallText.enabled = false;
            this.bigText.enabled = false;

            // Greys both icons over half a second to mark the objective as finished.
            TweenColor.Begin(icon.gameObject, 0.5f, Color.grey);
            TweenColor.Begin(caroneiro.gameObject, 0.5f, Color.grey);

            if (win)
            {
                this.winEffect.gameObject.SetActive(true);
                // Resetting the animation makes it play from its first frame each time it is
                // shown.
                this.winEffect.Reset();
            }
            else
            {
                this.loseEffect.gameObject.SetActive(true);
                this.loseEffect.Reset();
            }
        }

        public void UpdateData()
        {
            var vc = GameManager.CurrentLevel.victoryCondition;

            // Activation comes first: if the object starts inactive, this lets Awake create the
            // FSM before ChangeState uses it.
            this.gameObject.SetActive(vc != null && vc.type != VictoryConditionType.NONE);
            this.FSM.ChangeState(this.gameObject.activeSelf ? GetState(vc) : null);

            if (this.gameObject.activeSelf)
            {
                this.caroneiro.enabled = vc != null && vc.type == VictoryConditionType.GET_HIKER;

                // Throws if no icon entry matches the type. For GET_HIKER, the name is then
                // formatted with "good" or "bad".
                string spriteName = conditionIcons.First(ci => vc.type == ci.type).spriteName;
                if (vc.type == VictoryConditionType.GET_HIKER)
                {
                    var cic = caroneiroIcons.First(ci => vc.AsCaroneiroType == ci.type);
                    caroneiro.spriteName = cic.spriteName;
                    caroneiro.MakePixelPerfect();

                    spriteName = string.Format(spriteName, cic.isGood ? "good" : "bad");
                }

                icon.spriteName = spriteName;
                icon.MakePixelPerfect();
            }
        }


        /// <summary>
        /// Besides creating the state, this chooses which label the state writes to: bigText for
        /// time and score, smallText for hiker and coin counts, and neither for GET_HIKER. Any
        /// other type gives no state.
        /// </summary>
        private FSMState<ObjectiveIndicator> GetState(VictoryCondition vc)
        {
            switch (vc.type)
            {
                case VictoryConditionType.TIME_LIMIT:
                    this.bigText.enabled = true;
                    this.smallText.enabled = false;
                    return new TimeLimitState();

                case VictoryConditionType.HIKER_COUNT:
                    this.bigText.enabled = false;
                    this.smallText.enabled = true;
                    return new HikerCountState();

                case VictoryConditionType.SCORE_COUNT:
                    this.bigText.enabled = true;
                    this.smallText.enabled = false;
                    return new ScoreCountState();

                case VictoryConditionType.COIN_COUNT:
                    this.bigText.enabled = false;
                    this.smallText.enabled = true;
                    return new CoinCountState();

                case VictoryConditionType.GET_HIKER:
                    this.bigText.enabled = false;
                    this.smallText.enabled = false;
                    return new GetHikerState();
            }

            return null;
        }
    }
}
