using IxdaLia.FSM;

namespace DaldeVel.Util.FSM
{
    /// <summary>
    /// The framework's name for a state of the game's state machine.
    /// </summary>
    public abstract class MobUIFSMState<T> : FSMState<T> {}
}
