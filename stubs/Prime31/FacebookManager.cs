// Stands in for Prime31's FacebookManager: the events the Facebook Android plugin raises.
using System;

/// <summary>
/// The stand-in raises each event at once, inside the FacebookAndroid call that causes it.
/// </summary>
public static class FacebookManager
{
	/// <summary>A login opened the session.</summary>
	public static event Action sessionOpenedEvent;

	/// <summary>A login failed; the text says why.</summary>
	public static event Action<string> loginFailedEvent;

	/// <summary>A dialog was completed; the text is the URL it returned.</summary>
	public static event Action<string> dialogCompletedWithUrlEvent;

	/// <summary>A dialog could not be shown or was not completed; the text says why.</summary>
	public static event Action<string> dialogFailedEvent;

	/// <summary>Asking for more permissions granted them.</summary>
	public static event Action reauthorizationSucceededEvent;

	/// <summary>Asking for more permissions failed; the text says why.</summary>
	public static event Action<string> reauthorizationFailedEvent;

	internal static void SessionOpened () { if (sessionOpenedEvent != null) sessionOpenedEvent(); }

	internal static void LoginFailed (string error) { if (loginFailedEvent != null) loginFailedEvent(error); }

	internal static void DialogCompletedWithUrl (string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }

	internal static void DialogFailed (string error) { if (dialogFailedEvent != null) dialogFailedEvent(error); }

	internal static void ReauthorizationSucceeded () { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }

	internal static void ReauthorizationFailed (string error) { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(error); }
}
