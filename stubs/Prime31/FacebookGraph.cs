// Stands in for the Facebook service behind the Prime31 plugin: the session, the people and the scores that the plugin's calls answer from (no network).
//
// "Me", the friends and their scores come from a JSON file named by the IXDALIA_FACEBOOK setting
// (absent: a generated "me" with id "100000000000001" and name "Player", and no friends):
//
//   {
//     "me":      { "id": "1001", "name": "Ana", "gender": "female", "score": 4,
//                  "likes": [ { "id": "501", "name": "Some Page", "category": "Games" } ] },
//     "friends": [ { "id": "1002", "name": "Bia", "score": 12, "installed": true },
//                  { "id": "1003", "name": "Caio", "installed": false } ],
//     "declinedPermissions": [ "publish_actions" ],
//     "loginError": "Unknown Error",
//     "graphErrors": { "me": 2 }
//   }
//
// me: any profile fields ("id" and "name" are generated when missing); "likes" answers me/likes;
//   "score" is the app score already on the service; "picture" may give the picture URL.
// friends: "id", "name", optional "score", "installed" (default true: only installed friends
//   with a score are in the app's scores) and "picture".
// declinedPermissions: permissions the user refuses when asked (read ones are simply not granted;
//   publish ones make the request fail when none of those asked is granted).
// loginError: every login fails with this text.
// graphErrors: the first n requests on that path (without its "?query") fail with
//   "(#2) Service temporarily unavailable".
// All optional. The file is read again when it (or the setting) changes; that also forgets the
// scores posted so far and the error counts. Numbers come back as double, objects as Hashtable,
// arrays as ArrayList, as the plugin's JSON parser gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Prime31;

/// <summary>
/// Graph answers: "me" (or a user id) with "fields" (plain fields, "friends", "friends.limit(n)",
/// "picture", "likes"); <user>/friends, /picture (data.url), /likes, /scores; any other node's
/// /scores is the app's score list (me and installed friends with a score, best first, "limit"
/// honoured), each entry {"user":{"id","name"},"score"}. Posting needs publish_actions:
/// me/scores ("score") keeps the score and answers true; <user>/notifications answers
/// {"success":true}; any other me/<edge> answers {"id":"<me>_<n>"}. Everything needs an open
/// session.
/// </summary>
internal static class FacebookGraph
{
	const string GeneratedId = "100000000000001";
	const string GeneratedName = "Player";
	const string NoSession = "An active access token must be used to query information about the current user.";
	const string NeedsPublish = "(#200) Requires extended permission: publish_actions";

	sealed class FileData
	{
		public string Path;
		public DateTime Stamp;
		public Hashtable Me;
		public List<Hashtable> Friends = new List<Hashtable>();
		public HashSet<string> Declined = new HashSet<string>();
		public string LoginError;
		public Dictionary<string, int> GraphErrors = new Dictionary<string, int>();
	}

	static FileData data;
	static readonly Dictionary<string, int> posted = new Dictionary<string, int>();
	static readonly Dictionary<string, int> errorsServed = new Dictionary<string, int>();

	static bool sessionOpen;
	static string token;
	static readonly List<string> granted = new List<string>();
	static int sessionCount;
	static int publishCount;

	// ------------------------------------------------------------------ output

	internal static void Print (string line)
	{
		UnityEngine.Hosting.Host.Output(line);
	}

	internal static string Show (IEnumerable<KeyValuePair<string, string>> pairs)
	{
		return "{" + string.Join(", ", pairs.Select(p => p.Key + "=" + p.Value)) + "}";
	}

	// ------------------------------------------------------------------ session

	internal static bool SessionOpen { get { return sessionOpen; } }

	internal static string AccessToken { get { return sessionOpen ? token : string.Empty; } }

	internal static List<object> Permissions { get { return sessionOpen ? granted.Cast<object>().ToList() : new List<object>(); } }

	/// <summary>
	/// Opens the session (or adds to the open one) with the asked permissions the user does not
	/// decline; returns the error text when the login fails.
	/// </summary>
	internal static string Login (string[] permissions)
	{
		FileData d = Load();
		if (d.LoginError != null) return d.LoginError;

		if (!sessionOpen)
		{
			sessionOpen = true;
			granted.Clear();
			token = "token-" + MeId(d) + "-" + (++sessionCount);
		}
		Grant(d, permissions);
		return null;
	}

	/// <summary>
	/// Adds publish permissions to the open session; returns the error text when there is no
	/// session or none of those asked is granted.
	/// </summary>
	internal static string Reauthorize (string[] permissions)
	{
		if (!sessionOpen) return "Session is not open";

		FileData d = Load();
		string[] asked = permissions ?? new string[0];
		int grantedNow = Grant(d, asked);

		if (asked.Length > 0 && grantedNow == 0)
		{
			return "The user denied the permissions: " + string.Join(",", asked);
		}
		return null;
	}

	internal static void Logout ()
	{
		sessionOpen = false;
		token = null;
		granted.Clear();
	}

	static int Grant (FileData d, IEnumerable<string> permissions)
	{
		int count = 0;
		if (permissions == null) return count;

		foreach (string p in permissions)
		{
			if (string.IsNullOrEmpty(p) || d.Declined.Contains(p)) continue;
			if (!granted.Contains(p)) granted.Add(p);
			count++;
		}
		return count;
	}

	/// <summary>
	/// The URL a completed dialog returns, or null when no dialog can show.
	/// </summary>
	internal static string Dialog (string dialogType, Dictionary<string, string> options)
	{
		if (!sessionOpen) return null;

		string meId = MeId(Load());
		int n = ++publishCount;

		if (dialogType == "feed") return "fbconnect://success?post_id=" + meId + "_" + n;

		if (dialogType == "apprequests")
		{
			string url = "fbconnect://success?request=" + n;
			string to;
			if (options != null && options.TryGetValue("to", out to) && !string.IsNullOrEmpty(to))
			{
				string[] ids = to.Split(',');
				for (int i = 0; i < ids.Length; i++) url += "&to%5B" + i + "%5D=" + ids[i].Trim();
			}
			return url;
		}
		return "fbconnect://success";
	}

	// ------------------------------------------------------------------ requests

	/// <summary>
	/// Answers a request at once: the handler gets (null, result) or (error, null).
	/// </summary>
	internal static void Request (HTTPVerb verb, string path, Dictionary<string, object> parameters, Action<string, object> handler)
	{
		path = path ?? string.Empty;
		Dictionary<string, string> args = new Dictionary<string, string>(StringComparer.Ordinal);

		int q = path.IndexOf('?');
		if (q >= 0)
		{
			foreach (string pair in path.Substring(q + 1).Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
				args[key] = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1)) : string.Empty;
			}
			path = path.Substring(0, q);
		}
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> kv in parameters)
			{
				args[kv.Key] = kv.Value == null ? null : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
			}
		}

		Print("Facebook: " + verb + " " + path + " " +
			Show(args.Where(a => a.Key != "access_token" && a.Key != "app_access_token")));

		object result;
		string error = Answer(verb, path, args, out result);
		if (handler != null) handler(error, error == null ? result : null);
	}

	static string Answer (HTTPVerb verb, string path, Dictionary<string, string> args, out object result)
	{
		result = null;
		if (!sessionOpen) return NoSession;

		FileData d = Load();
		string trimmed = path.StartsWith("/") ? path.Substring(1) : path;

		int failures;
		if (d.GraphErrors.TryGetValue(trimmed, out failures))
		{
			int served;
			errorsServed.TryGetValue(trimmed, out served);
			if (served < failures)
			{
				errorsServed[trimmed] = served + 1;
				return "(#2) Service temporarily unavailable";
			}
		}

		string[] parts = trimmed.Split('/');
		string node = parts[0];
		string edge = parts.Length > 1 ? parts[1] : null;

		if (node.Length == 0 || parts.Length > 2) return "(#2500) Unknown path components: /" + trimmed;

		Hashtable user = FindUser(d, node);
		if (user == null)
		{
			// Any other node is taken for the app.
			if (verb == HTTPVerb.GET && edge == "scores")
			{
				result = Wrap(AppScores(d, Limit(args)));
				return null;
			}
			return "(#803) Some of the aliases you requested do not exist: " + node;
		}

		return verb == HTTPVerb.GET ? GetUser(d, user, edge, args, out result) : PostUser(d, user, edge, args, out result);
	}

	static string GetUser (FileData d, Hashtable user, string edge, Dictionary<string, string> args, out object result)
	{
		result = null;
		string value;

		switch (edge)
		{
			case null:
				args.TryGetValue("fields", out value);
				result = Fields(d, user, value);
				return null;

			case "friends":
				result = Wrap(Friends(d, user, Limit(args)));
				return null;

			case "picture":
				args.TryGetValue("type", out value);
				result = Wrap(Picture(user, value));
				return null;

			case "likes":
				result = Wrap(Likes(user));
				return null;

			case "scores":
				ArrayList list = new ArrayList();
				int score;
				if (ScoreOf(d, user, out score)) list.Add(ScoreEntry(user, score));
				result = Wrap(list);
				return null;
		}
		return "(#100) Unknown path components: /" + edge;
	}

	static string PostUser (FileData d, Hashtable user, string edge, Dictionary<string, string> args, out object result)
	{
		result = null;
		if (edge == null) return "(#100) Unknown path components: /" + Id(user);
		if (!granted.Contains("publish_actions")) return NeedsPublish;

		bool isMe = user == d.Me;

		if (edge == "notifications")
		{
			if (isMe) return "(#200) Notifications go to other users";
			result = new Hashtable { { "success", true } };
			return null;
		}

		if (!isMe) return "(#200) The user hasn't authorized the application to perform this action";

		if (edge == "scores")
		{
			string value;
			int score;
			if (!args.TryGetValue("score", out value) ||
				!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
			{
				return "(#100) score must be an integer";
			}
			posted[Id(user)] = score;
			result = true;
			return null;
		}

		result = new Hashtable { { "id", Id(user) + "_" + (++publishCount) } };
		return null;
	}

	// ------------------------------------------------------------------ answers

	static Hashtable Wrap (object data)
	{
		return new Hashtable { { "data", data } };
	}

	static Hashtable Fields (FileData d, Hashtable user, string fields)
	{
		Hashtable result = new Hashtable();

		if (string.IsNullOrEmpty(fields))
		{
			foreach (DictionaryEntry e in user)
			{
				if (IsProfileField((string)e.Key)) result[e.Key] = Copy(e.Value);
			}
		}
		else
		{
			foreach (string field in SplitFields(fields))
			{
				int dot = field.IndexOf('.');
				string name = dot >= 0 ? field.Substring(0, dot) : field;
				int limit = dot >= 0 ? LimitModifier(field.Substring(dot)) : 0;

				if (name == "friends") result[name] = Wrap(Friends(d, user, limit));
				else if (name == "picture") result[name] = Wrap(Picture(user, null));
				else if (name == "likes") result[name] = Wrap(Likes(user));
				else if (IsProfileField(name) && user.ContainsKey(name)) result[name] = Copy(user[name]);
			}
		}
		result["id"] = Id(user);
		return result;
	}

	static bool IsProfileField (string name)
	{
		return name != "likes" && name != "score" && name != "installed" && name != "picture";
	}

	/// <summary>
	/// Splits "a,b.limit(2){c,d}" at the commas that are outside brackets.
	/// </summary>
	static IEnumerable<string> SplitFields (string fields)
	{
		int depth = 0;
		int start = 0;

		for (int i = 0; i <= fields.Length; i++)
		{
			char c = i < fields.Length ? fields[i] : ',';
			if (c == '(' || c == '{') depth++;
			else if (c == ')' || c == '}') depth--;
			else if (c == ',' && depth <= 0)
			{
				string field = fields.Substring(start, i - start).Trim();
				if (field.Length > 0) yield return field;
				start = i + 1;
			}
		}
	}

	static int LimitModifier (string modifiers)
	{
		int at = modifiers.IndexOf(".limit(", StringComparison.Ordinal);
		if (at < 0) return 0;

		int from = at + ".limit(".Length;
		int to = modifiers.IndexOf(')', from);
		int limit;
		return to > from && int.TryParse(modifiers.Substring(from, to - from), out limit) ? limit : 0;
	}

	static int Limit (Dictionary<string, string> args)
	{
		string value;
		int limit;
		return args.TryGetValue("limit", out value) && int.TryParse(value, out limit) ? limit : 0;
	}

	/// <summary>
	/// Only me has a visible friend list.
	/// </summary>
	static ArrayList Friends (FileData d, Hashtable user, int limit)
	{
		ArrayList list = new ArrayList();
		if (user != d.Me) return list;

		foreach (Hashtable friend in d.Friends)
		{
			if (limit > 0 && list.Count >= limit) break;
			list.Add(new Hashtable { { "id", Id(friend) }, { "name", Name(friend) } });
		}
		return list;
	}

	static Hashtable Picture (Hashtable user, string type)
	{
		string url = user["picture"] as string;
		if (string.IsNullOrEmpty(url))
		{
			url = "https://graph.facebook.com/" + Id(user) + "/picture?type=" + (string.IsNullOrEmpty(type) ? "square" : type);
		}
		return new Hashtable { { "url", url }, { "is_silhouette", false } };
	}

	static ArrayList Likes (Hashtable user)
	{
		ArrayList likes = user["likes"] as ArrayList;
		return likes != null ? (ArrayList)Copy(likes) : new ArrayList();
	}

	static ArrayList AppScores (FileData d, int limit)
	{
		List<KeyValuePair<Hashtable, int>> entries = new List<KeyValuePair<Hashtable, int>>();
		int score;

		if (ScoreOf(d, d.Me, out score)) entries.Add(new KeyValuePair<Hashtable, int>(d.Me, score));

		foreach (Hashtable friend in d.Friends)
		{
			bool installed = !(friend["installed"] is bool) || (bool)friend["installed"];
			if (installed && ScoreOf(d, friend, out score)) entries.Add(new KeyValuePair<Hashtable, int>(friend, score));
		}

		ArrayList list = new ArrayList();
		foreach (KeyValuePair<Hashtable, int> e in entries.OrderByDescending(e => e.Value))
		{
			if (limit > 0 && list.Count >= limit) break;
			list.Add(ScoreEntry(e.Key, e.Value));
		}
		return list;
	}

	static Hashtable ScoreEntry (Hashtable user, int score)
	{
		return new Hashtable
		{
			{ "user", new Hashtable { { "id", Id(user) }, { "name", Name(user) } } },
			{ "score", (double)score }
		};
	}

	/// <summary>
	/// A posted score, else the one in the file.
	/// </summary>
	static bool ScoreOf (FileData d, Hashtable user, out int score)
	{
		if (posted.TryGetValue(Id(user), out score)) return true;

		object value = user["score"];
		if (value is double)
		{
			score = (int)(double)value;
			return true;
		}
		score = 0;
		return false;
	}

	// ------------------------------------------------------------------ people

	static string Id (Hashtable user) { return Convert.ToString(user["id"], CultureInfo.InvariantCulture); }

	static string Name (Hashtable user) { return Convert.ToString(user["name"], CultureInfo.InvariantCulture); }

	static string MeId (FileData d) { return Id(d.Me); }

	static Hashtable FindUser (FileData d, string node)
	{
		if (node == "me" || node == MeId(d)) return d.Me;
		return d.Friends.FirstOrDefault(f => Id(f) == node);
	}

	static object Copy (object value)
	{
		Hashtable table = value as Hashtable;
		if (table != null)
		{
			Hashtable copy = new Hashtable();
			foreach (DictionaryEntry e in table) copy[e.Key] = Copy(e.Value);
			return copy;
		}

		ArrayList list = value as ArrayList;
		if (list != null)
		{
			ArrayList copy = new ArrayList();
			foreach (object o in list) copy.Add(Copy(o));
			return copy;
		}
		return value;
	}

	// ------------------------------------------------------------------ file

	/// <summary>
	/// The data of the file the setting names, read again when the setting or the file changes.
	/// </summary>
	static FileData Load ()
	{
		string path = Environment.GetEnvironmentVariable("IXDALIA_FACEBOOK");
		if (string.IsNullOrEmpty(path)) path = null;
		DateTime stamp = path != null && File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;

		if (data != null && data.Path == path && data.Stamp == stamp) return data;

		FileData d = new FileData { Path = path, Stamp = stamp };
		Hashtable root = null;

		if (path != null)
		{
			if (!File.Exists(path)) throw new FileNotFoundException("IXDALIA_FACEBOOK names a file that does not exist", path);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				root = FromJson(doc.RootElement) as Hashtable;
			}
			if (root == null) throw new InvalidDataException("The Facebook data file must hold a JSON object");
		}
		root = root ?? new Hashtable();

		d.Me = root["me"] as Hashtable ?? new Hashtable();
		if (d.Me["id"] == null) d.Me["id"] = GeneratedId;
		if (d.Me["name"] == null) d.Me["name"] = GeneratedName;

		ArrayList friends = root["friends"] as ArrayList;
		if (friends != null)
		{
			foreach (object f in friends)
			{
				Hashtable friend = f as Hashtable;
				if (friend != null && friend["id"] != null) d.Friends.Add(friend);
			}
		}

		ArrayList declined = root["declinedPermissions"] as ArrayList;
		if (declined != null)
		{
			foreach (object p in declined) d.Declined.Add(Convert.ToString(p, CultureInfo.InvariantCulture));
		}

		d.LoginError = root["loginError"] as string;

		Hashtable errors = root["graphErrors"] as Hashtable;
		if (errors != null)
		{
			foreach (DictionaryEntry e in errors)
			{
				if (e.Value is double) d.GraphErrors[(string)e.Key] = (int)(double)e.Value;
			}
		}

		data = d;
		posted.Clear();
		errorsServed.Clear();
		return d;
	}

	static object FromJson (JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = FromJson(p.Value);
				return table;

			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(FromJson(item));
				return list;

			case JsonValueKind.String:
				return e.GetString();

			case JsonValueKind.Number:
				return e.GetDouble();

			case JsonValueKind.True:
				return true;

			case JsonValueKind.False:
				return false;

			default:
				return null;
		}
	}
}
