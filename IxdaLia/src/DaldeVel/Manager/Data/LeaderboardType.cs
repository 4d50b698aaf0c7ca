/*
 * Two leaderboard scopes: the player's friends or the general board.
 */
namespace DaldeVel.Manager.Data
{
	public enum LeaderboardType
	{
		Friends,
		General
	}
}
