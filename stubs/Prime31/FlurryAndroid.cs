// Stands in for Prime31's FlurryAndroid: the Flurry analytics plugin; each call prints a line with its arguments.
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
	/// <summary>
	/// Calls here are only printed and never reach Flurry, unlike the plugin, which hands them to
	/// Flurry's Android SDK.
	/// </summary>
	public static void startSession (string apiKey, bool initializeAds, bool enableTestAds)
	{
		Print("startSession(" + apiKey + ", " + initializeAds + ", " + enableTestAds + ")");
	}

	public static void endSession ()
	{
		Print("endSession()");
	}

	public static void logEvent (string eventName, bool isTimed)
	{
		Print("logEvent(" + eventName + ", timed=" + isTimed + ")");
	}

	public static void logEvent (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string shown = parameters == null ? "{}" :
			"{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";

		Print("logEvent(" + eventName + ", " + shown + ", timed=" + isTimed + ")");
	}

	public static void endTimedEvent (string eventName)
	{
		Print("endTimedEvent(" + eventName + ")");
	}

	static void Print (string call)
	{
		UnityEngine.Hosting.Host.Output("Flurry: " + call);
	}
}
