// Stands in for Prime31's TwitterAndroid: the Twitter Android plugin; each call prints a line with its arguments.
/// <summary>
/// The login dialog logs in at once (as user "player") once init has been given a consumer key
/// and secret, and fails otherwise; posts are printed, and refused when nobody is logged in.
/// </summary>
public static class TwitterAndroid
{
	const string Username = "player";

	static bool initialized;
	static bool loggedIn;

	/// <summary>
	/// The secret is not printed.
	/// </summary>
	public static void init (string consumerKey, string consumerSecret)
	{
		initialized = !string.IsNullOrEmpty(consumerKey) && !string.IsNullOrEmpty(consumerSecret);
		Print("init(" + consumerKey + ")");
	}

	public static bool isLoggedIn ()
	{
		Print("isLoggedIn() = " + loggedIn);
		return loggedIn;
	}

	/// <summary>
	/// Raises TwitterAndroidManager.loginDidSucceedEvent with the user name, or loginDidFailEvent.
	/// </summary>
	public static void showLoginDialog ()
	{
		if (initialized)
		{
			loggedIn = true;
			Print("showLoginDialog(): logged in as " + Username);
			TwitterAndroidManager.LoginDidSucceed(Username);
		}
		else
		{
			Print("showLoginDialog(): failed, not initialized");
			TwitterAndroidManager.LoginDidFail("Twitter is not initialized");
		}
	}

	public static void postUpdate (string status)
	{
		Print("postUpdate(" + status + ")" + (loggedIn ? string.Empty : ": refused, not logged in"));
	}

	public static void postUpdateWithImage (string status, byte[] image)
	{
		int size = image == null ? 0 : image.Length;
		Print("postUpdateWithImage(" + status + ", " + size + " bytes)" + (loggedIn ? string.Empty : ": refused, not logged in"));
	}

	static void Print (string call)
	{
		UnityEngine.Hosting.Host.Output("Twitter: " + call);
	}
}
