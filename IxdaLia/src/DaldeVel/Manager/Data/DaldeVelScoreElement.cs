namespace DaldeVel.Manager.Data
{
    /// <summary>
    /// One leaderboard entry as BHCommunity reports it; the community stub sends empty entries.
    /// </summary>
    public class DaldeVelScoreElement
    {
    }
}
