/*
 * Default state the manager starts in; it keeps the base polling and login behaviour unchanged.
 */
namespace DaldeVel.Manager.FSM
{
	public class DaldeVelSagaOfflineState : DaldeVelSagaBaseState
	{
	}
}
