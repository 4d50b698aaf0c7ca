/*
 * Victory condition kinds with fixed integer values, where NONE is 0 and means no condition.
 */
namespace IxdaLia.Data
{
	public enum VictoryConditionType
	{
		NONE = 0,
		TIME_LIMIT = 1,
		HIKER_COUNT = 2,
		SCORE_COUNT = 3,
		COIN_COUNT = 4,
		GET_HIKER = 5
	}
}
