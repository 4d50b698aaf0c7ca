/*
 * Enumerates the player actions a mission can track, from jumps, slides and climbing to coin,
 * ghost, crow and dog events.
 */
namespace BH02.Mission
{
	public enum MissionActionType
	{
		SlideSlime,
		JumpHeight,
		JumpDistance,
		StayOnAir,
		WalkQuicksand,
		CollectCoin,
		JumpOverQuicksand,
		EvadeGhost,
		EvadeGhostSingleOne,
		DoubleJump,
		CrowFlight,
		Toasty,
		Climb,
		CollectEmeralds,
		CollectGoldGhost,
		CollectGhost,
		Die,
		VanishGhost,
		RunFaster,
		CollectComboCoin,
		Shout,
		WalkPerfectly,
		UseCrow,
		JumpFromObstacleToObstacle,
		HoldDogsDistance,
		GetOutDogsDust,
	}
}
