/// <summary>
/// Lazily created singleton whose InitialializeAds runs seven network initializers in a fixed
/// order, Chartboost first and Impact last; every initializer body is empty, so the call changes no
/// state.
/// </summary>
public class BHAds
{
	private static BHAds singleton;
	
	public static BHAds Singleton
	{
		get
		{
			if( singleton == null )
			{
				singleton = new BHAds();
			}
			return singleton;
		}
	}
	
	public void InitialializeAds()
	{
		this.InitializeChartboost();
		this.InitializeAdmob();
		this.InitializeMoPub();
		this.InitializeMdotM();
		this.InitializeAdColony();
		this.InitializeVungle();
		this.InitializeImpact();
	}
	
	public void InitializeChartboost()
	{
	}
	
	public void InitializeAdmob()
	{
	}
	
	public void InitializeMoPub()
	{
	}
	
	public void InitializeMdotM()
	{
	}
	
	public void InitializeAdColony()
	{
	}
	
	public void InitializeVungle()
	{
		
	}
	
	public void InitializeImpact()
	{
	}
	
}
