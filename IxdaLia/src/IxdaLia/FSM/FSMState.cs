/*
 * Defines the base for states that run over an entity inside a FiniteStateMachine, plus a machine
 * subclass that narrows CurrentState and PreviousState to one concrete state type.
 */
namespace IxdaLia.FSM {
    public abstract class FSMState<T> {
        protected FSMState() {}
        /// <summary>
        /// The setters are internal, so only code in this assembly can attach a state to its entity
        /// and machine.
        /// </summary>
        public T Entity { get; internal set; }
        public FiniteStateMachine<T> StateMachine { get; internal set; }

        public virtual void Begin() {}
        public virtual void Update() {}
        public virtual void End() {}
    }

    public class FiniteStateMachine<T, TState> : FiniteStateMachine<T> where TState : FSMState<T> {
        public FiniteStateMachine(T owner) : base(owner) {}

        public FiniteStateMachine(T owner, TState state) : base(owner, state) {}

        /// <summary>
        /// The cast throws InvalidCastException if the base holds a state of some other
        /// FSMState&lt;T&gt; type; null passes through.
        /// </summary>
        public new TState CurrentState { get { return (TState)base.CurrentState; } }
        public new TState PreviousState { get { return (TState)base.PreviousState; } }
    }
}
