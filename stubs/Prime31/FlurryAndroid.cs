// Stands in for Prime31's FlurryAndroid: the Flurry analytics plugin; each call prints a line with its arguments.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	// Real time at which each open timed event began.
	static readonly Dictionary<string, float> timedEvents = new Dictionary<string, float>();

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
		if (isTimed) timedEvents[eventName ?? string.Empty] = Time.realtimeSinceStartup;
	}

	public static void logEvent (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string shown = parameters == null ? "{}" :
			"{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";

		Print("logEvent(" + eventName + ", " + shown + ", timed=" + isTimed + ")");
		if (isTimed) timedEvents[eventName ?? string.Empty] = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// The line also gives how long the event ran (real time) when it was logged as timed.
	/// </summary>
	public static void endTimedEvent (string eventName)
	{
		float start;
		string key = eventName ?? string.Empty;

		if (timedEvents.TryGetValue(key, out start))
		{
			timedEvents.Remove(key);
			Print("endTimedEvent(" + eventName + ") after " +
				(Time.realtimeSinceStartup - start).ToString("0.00", CultureInfo.InvariantCulture) + " s");
		}
		else
		{
			Print("endTimedEvent(" + eventName + ")");
		}
	}

	static void Print (string call)
	{
		UnityEngine.Hosting.Host.Output("Flurry: " + call);
	}
}
