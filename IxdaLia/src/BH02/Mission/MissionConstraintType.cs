/*
 * Kinds of limit a mission constraint can measure, such as height, distance or duration.
 */
namespace BH02.Mission
{
	public enum MissionConstraintType
	{
		Height,
		Distance,
		Duration,
		Powerup,
		DistanceInterval,
		Region,
		Head,
		LessDistance,
		OutDistance,
		LessDistanceWithDuration
	}
}
