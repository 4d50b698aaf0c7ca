/// <summary>
/// Shortcuts for the GUI and the store; the Facebook like flow is DaldeVelSagaSocialFacade's.
/// </summary>
public class BHUtil
{
    private static BHUtil singleton;

    public static BHUtil Singleton
    {
        get
        {
            if (singleton == null)
            {
                singleton = new BHUtil();
            }
            return singleton;
        }
    }

    /// <summary>
    /// Opens the like page; from then on the player counts as having liked.
    /// </summary>
    public void LikeFacebook()
    {
        DaldeVelSagaSocialFacade.LikeFacebook();
    }

    public bool LikedFacebook()
    {
        return !DaldeVelSagaSocialFacade.LikeFlowAvailable();
    }
}
