using IxdaLia.FSM;

namespace DaldeVel.Util.FSM
{
    /// <summary>
    /// The framework's name for the game's state machine; it adds nothing to it.
    /// </summary>
    public class MobUIFSM<T> : FiniteStateMachine<T>
    {
        public MobUIFSM(T owner) : base(owner) {}
    }
}
