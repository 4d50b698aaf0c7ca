// Stands in for Prime31's FacebookAndroid: login, session, permissions and dialogs of the Facebook Android plugin.
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every call but the session queries prints a line. Results come at once through
/// FacebookManager's events, raised inside the call: a login opens the session with the
/// permissions asked (less those the data file declines) and raises sessionOpenedEvent, or
/// loginFailedEvent when the data file says logins fail.
/// </summary>
public static class FacebookAndroid
{
	public static void init (bool printKeyHash)
	{
		FacebookGraph.Print("Facebook: init");
	}

	public static void login ()
	{
		FacebookGraph.Print("Facebook: login");
		Login(new string[0]);
	}

	public static void loginWithReadPermissions (string[] permissions)
	{
		FacebookGraph.Print("Facebook: loginWithReadPermissions(" + Join(permissions) + ")");
		Login(permissions);
	}

	/// <summary>
	/// Adds publish permissions to the open session: reauthorizationSucceededEvent, or
	/// reauthorizationFailedEvent without a session or when all of them are declined.
	/// </summary>
	public static void reauthorizeWithPublishPermissions (string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		FacebookGraph.Print("Facebook: reauthorizeWithPublishPermissions(" + Join(permissions) + ", " + defaultAudience + ")");

		string error = FacebookGraph.Reauthorize(permissions);
		if (error == null) FacebookManager.ReauthorizationSucceeded();
		else FacebookManager.ReauthorizationFailed(error);
	}

	public static bool isSessionValid ()
	{
		return FacebookGraph.SessionOpen;
	}

	/// <summary>
	/// Empty without a session.
	/// </summary>
	public static string getAccessToken ()
	{
		return FacebookGraph.AccessToken;
	}

	/// <summary>
	/// The permissions granted to the open session (strings); empty without one.
	/// </summary>
	public static List<object> getSessionPermissions ()
	{
		return FacebookGraph.Permissions;
	}

	public static void logout ()
	{
		FacebookGraph.Print("Facebook: logout");
		FacebookGraph.Logout();
	}

	/// <summary>
	/// The dialog completes at once with its URL (dialogCompletedWithUrlEvent), or fails without a
	/// session (dialogFailedEvent).
	/// </summary>
	public static void showDialog (string dialogType, Dictionary<string, string> options)
	{
		FacebookGraph.Print("Facebook: showDialog(" + dialogType + ", " +
			FacebookGraph.Show(options ?? new Dictionary<string, string>()) + ")");

		string url = FacebookGraph.Dialog(dialogType, options);
		if (url != null) FacebookManager.DialogCompletedWithUrl(url);
		else FacebookManager.DialogFailed("Session is not open");
	}

	static void Login (string[] permissions)
	{
		string error = FacebookGraph.Login(permissions);
		if (error == null) FacebookManager.SessionOpened();
		else FacebookManager.LoginFailed(error);
	}

	static string Join (string[] values)
	{
		return values == null ? string.Empty : string.Join(", ", values.Select(v => v ?? "null"));
	}
}
