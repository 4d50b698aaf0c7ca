/// <summary>
/// Holds one player's social profile and saved score. The picture address is built from the id, and
/// world and level are derived from the score on each read.
/// </summary>
public class DaldeVelAvatar
{

    private string id;

    private string name;

    private string imagePath;

    private int score;

    /// <summary>
    /// The Facebook state keeps refetching the avatar while this is false.
    /// </summary>
    private bool isOnline;

    public string Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }

    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }

    public string ImagePath
    {
        get
        {
            // No id gives an empty path; otherwise the result is the Facebook Graph picture path
            // for that id.
            if(string.IsNullOrEmpty(this.id))
            {
                return string.Empty;
            }
            else
            {
                return string.Format("https://graph.facebook.com/{0}/picture", this.Id);
            }
        }

    }

    public int Score
    {
        get
        {
            return this.score;
        }
        set
        {
            this.score = value;
        }
    }

    public int Level
    {
        get
        {
            // ConvertScoreToWorldLevel returns the world at index 0 and the level at index 1, and
            // it is recomputed on every read.
            int[] worldLevel = DaldeVelSagaSocialFacade.ConvertScoreToWorldLevel(this.score);
            return worldLevel[1];
        }
    }

    public int World
    {
        get
        {
            int[] worldLevel = DaldeVelSagaSocialFacade.ConvertScoreToWorldLevel(this.score);
            return worldLevel[0];
        }
    }

    public bool IsOnline
    {
        get
        {
            return this.isOnline;
        }
        set
        {
            this.isOnline = value;
        }
    }

}
