// Stands in for Prime31's Facebook class: Graph requests and scores, answered by the stand-in service (no network).
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Each request is answered at once, inside the call: the handler gets (null, result) with
/// objects as Hashtable and arrays as ArrayList, or (error, null). See FacebookGraph for what is
/// answered and for the data file.
/// </summary>
public class Facebook : P31RestKit
{
	static Facebook mInstance;

	public static Facebook instance
	{
		get
		{
			if (mInstance == null) mInstance = new Facebook();
			return mInstance;
		}
	}

	Facebook () { }

	/// <summary>
	/// The open session's token; empty without a session.
	/// </summary>
	public string accessToken { get { return FacebookGraph.AccessToken; } }

	/// <summary>
	/// Null: no app token is ever fetched (the game asks for none, and the stand-in service needs
	/// none).
	/// </summary>
	public string appAccessToken { get { return null; } }

	public void graphRequest (string path, Action<string, object> completionHandler)
	{
		send(HTTPVerb.GET, path, null, completionHandler);
	}

	public void graphRequest (string path, HTTPVerb httpVerb, Action<string, object> completionHandler)
	{
		send(httpVerb, path, null, completionHandler);
	}

	/// <summary>
	/// The app scores of userId ("me" or an id): {"data":[{"user":{"id","name"},"score"}]}, empty
	/// when that user has none.
	/// </summary>
	public void getScores (string userId, Action<string, object> completionHandler)
	{
		send(HTTPVerb.GET, userId + "/scores", null, completionHandler);
	}

	/// <summary>
	/// Sets the app score of userId (only the session's own user, with publish_actions); the
	/// handler gets whether it was kept.
	/// </summary>
	public void postScore (string userId, int score, Action<bool> completionHandler)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> { { "score", score } };
		send(HTTPVerb.POST, userId + "/scores", parameters, (error, result) =>
		{
			if (completionHandler != null) completionHandler(error == null);
		});
	}

	protected override void send (HTTPVerb httpVerb, string path, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		FacebookGraph.Request(httpVerb, path, parameters, completionHandler);
	}
}
