namespace IxdaLia.FSM {
    /// <summary>
    /// State machine of an owner. Changing state ends the current state, remembers it as the
    /// previous one, then begins the new one. A state may change state again inside its Begin; that
    /// later change wins.
    /// </summary>
    public class FiniteStateMachine<T> {
        readonly T owner;

        public FiniteStateMachine(T owner) {
            this.owner = owner;
        }

        /// <summary>
        /// Begins the given state at once.
        /// </summary>
        public FiniteStateMachine(T owner, FSMState<T> state) : this(owner) {
            ChangeState(state);
        }

        public FSMState<T> CurrentState { get; private set; }
        public FSMState<T> PreviousState { get; private set; }

        /// <summary>
        /// A null state only ends the current one, so nothing runs until the next change.
        /// </summary>
        public void ChangeState(FSMState<T> state) {
            var old = CurrentState;
            // Cleared before End, so a change made inside End does not end the old state twice.
            CurrentState = null;
            if (old != null) {
                old.End();
            }
            PreviousState = old;

            if (state != null) {
                state.Entity = owner;
                state.StateMachine = this;
            }
            CurrentState = state;

            // Nothing runs after Begin, so a change made inside it stays the current state.
            if (state != null) {
                state.Begin();
            }
        }

        public void Update() {
            if (CurrentState != null) {
                CurrentState.Update();
            }
        }

        /// <summary>
        /// The state being left becomes the previous state, so two reverts in a row swap back.
        /// </summary>
        public void RevertToPreviousState() {
            ChangeState(PreviousState);
        }
    }
}
