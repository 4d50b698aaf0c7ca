// Stands in for Prime31's TwitterAndroidManager: the events the Twitter Android plugin raises.
using System;

/// <summary>
/// The stand-in raises each event at once, inside the TwitterAndroid call that causes it.
/// </summary>
public static class TwitterAndroidManager
{
	/// <summary>A login succeeded; the text is the user name.</summary>
	public static event Action<string> loginDidSucceedEvent;

	/// <summary>A login failed; the text says why.</summary>
	public static event Action<string> loginDidFailEvent;

	internal static void LoginDidSucceed (string username) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(username); }

	internal static void LoginDidFail (string error) { if (loginDidFailEvent != null) loginDidFailEvent(error); }
}
