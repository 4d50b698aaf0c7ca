namespace DaldeVel.Manager.Data
{
    /// <summary>
    /// A community user as BHCommunity.GetUserInfo would report it.
    /// </summary>
    public class DaldeVelUser
    {
    }
}
