/*
 * Wraps the game's social network work in static calls. It covers login and publish permission,
 * reads friends' entries from the app's scores endpoint into avatar lists grouped per world or per
 * level, and posts scores, completed levels, beats, achievements and notifications. It also
 * converts between one score number and a world/level pair, using the level table in
 * DaldeVelConstantsManager. The publishing calls check for publish_actions first and do nothing
 * without it. Network replies are handed to the caller only after DaldeVelSagaManager processes
 * its Callbacks list.
 */
using DaldeVel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DaldeVel.Manager;
using Prime31;

/// <summary>
/// Static facade over the social network calls. Most network results are not run inside the network
/// callback; they are queued on DaldeVelSagaManager.Singleton.Callbacks and run when that list is
/// processed.
/// </summary>
public class DaldeVelSagaSocialFacade
{
	private static Action<string> continueGrantPublishSuccess;
	private static Action<string> continueGrantPublishFail;
	private static Action<string, object> continueBeatFriend;
	private static Action<string, object> continueFeedBeatFriend;
	private static Action<string, object> continueFeedBeatFriend1;

	public static void Login(Action success = null, Action<string> fail = null)
	{
		// Unlike the other network calls here, success and fail run straight from the login
		// callback and are not queued on the manager's Callbacks list.
		LanroLia.Singleton.loginWithRequestedPermissions(
			new string[] {"user_games_activity", "friends_games_activity"},
			() => {
				if (success != null)
				{
					success();
				}
			},
			(message) => {
				if (fail != null)
				{
					fail(message);
				}
			}
		);
	}

	public static void AuthorizeApp(Action success = null, Action<string> fail = null)
	{
		// The permission is requested even if it is already held; GrantPublishPermission checks
		// for it first.
		LanroLia.Singleton.ReauthorizePublishApp(
			new string[] {"publish_actions"},
			() => {
				DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
					if (success != null)
					{
						success();
					}
				});
			},
			(message) => {
				DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
					if (fail != null)
					{
						fail(message);
					}
				});
			}
		);
	}

	public static Boolean CheckSessionValid()
	{
		return LanroLia.Singleton.isSessionValid();
	}

	public static void GetWorldFriends(Action<List<List<DaldeVelAvatar>>> success, Action<string> fail)
	{
		// This request returns every score entry of the app. GetLevelFriends and
		// RequestBeatFriends send the same request and differ only in how they group or filter the
		// entries.
		Facebook.instance.graphRequest(
			LanroLia.Singleton.appId+"/scores?fields=score,user",
			(e, o) => {
				DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
					if (e == null)
					{
						List<List<DaldeVelAvatar>> worldList = new List<List<DaldeVelAvatar>>();
						// Builds one empty bucket per world in the level table before parsing, so
						// each friend can be added by world index; friend.World must be below this
						// count.
						for (Int32 i = 0; i < DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("levels", "worlds").Count; i++)
						{
							worldList.Add(new List<DaldeVelAvatar>());
						}

						Debug.Log(DaldeVel.JSONParser.MiniJsonExtensions.toJson(o as Hashtable));

						ArrayList facebookScores = (o as Hashtable).GetElement<ArrayList>("data");
						foreach (Hashtable score in facebookScores)
						{
							DaldeVelAvatar friend = new DaldeVelAvatar();
							friend.Name = score.GetElement<String>("user.name");
							friend.Id = score.GetElement<String>("user.id");
							friend.IsOnline = true;
							friend.Score = score.GetElement<Int32>("score");
							// IsPlayerID also returns true when no current user is set, so in that
							// case every entry is skipped and all buckets come back empty.
							if (!IsPlayerID(friend.Id))
							{
								worldList[friend.World].Add(friend);
							}
						}
						if (success != null)
						{
							success(worldList);
						}
					}
					else
					{
						if (fail != null)
						{
							fail(e);
						}
					}
				});
			}
		);
	}

	/// <summary>
	/// Sends the same score request as GetWorldFriends, but keeps only friends in the given world
	/// and buckets them by level.
	/// </summary>
	public static void GetLevelFriends(Int32 world, Action<List<List<DaldeVelAvatar>>> success, Action<string> fail)
	{
		Facebook.instance.graphRequest(
			LanroLia.Singleton.appId+"/scores?fields=score,user",
			(e, o) => {
				DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
					if (e == null)
					{
						List<List<DaldeVelAvatar>> worldLevelList = new List<List<DaldeVelAvatar>>();
						// Builds one bucket per level of the requested world; friend.Level indexes
						// into it and must be below this count.
						for (Int32 i = 0; i < DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("levels", "worlds."+world+".levels").Count; i++)
						{
							worldLevelList.Add(new List<DaldeVelAvatar>());
						}

						ArrayList facebookScores = (o as Hashtable).GetElement<ArrayList>("data");
						foreach (Hashtable score in facebookScores)
						{
							DaldeVelAvatar friend = new DaldeVelAvatar();
							friend.Name = score.GetElement<String>("user.name");
							friend.Id = score.GetElement<String>("user.id");
							friend.IsOnline = true;
							friend.Score = score.GetElement<Int32>("score");
							if (friend.World == world && !IsPlayerID(friend.Id))
							{
								worldLevelList[friend.Level].Add(friend);
							}
						}
						if (success != null)
						{
							success(worldLevelList);
						}
					}
					else
					{
						if (fail != null)
						{
							fail(e);
						}
					}
				});
			}
		);
	}

	public static void GetPictureURL(Action<String> success, Action<String> fail)
	{
		Facebook.instance.graphRequest(
			"me/picture?redirect=false",
			(e, o) => {
				DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
					if (e == null)
					{
						if (success != null)
						{
							success((o as Hashtable).GetElement<String>("data.url"));
						}
					}
					else
					{
						if (fail != null)
						{
							fail(e);
						}
					}
				});
			}
		);
	}

	/// <summary>
	/// Builds an offline avatar without a network call: empty id and name, not online, and the
	/// saved last level as the score.
	/// </summary>
	public static DaldeVelAvatar GetLocalPlayerAvatar()
	{
		DaldeVelAvatar user = new DaldeVelAvatar();
		user.Id = String.Empty;
		user.Name = String.Empty;
		user.IsOnline = false;
		user.Score = DaldeVelLoadSaveManager.Singleton.GetLastLevel();

		return user;
	}

	/// <summary>
	/// Name and id come from the network reply, but the score is the saved last level and not a
	/// network value.
	/// </summary>
	public static void GetPlayerAvatar(Action<DaldeVelAvatar> success, Action<String> fail)
	{
		Facebook.instance.graphRequest(
			"me?fields=name,id",
			(e, o) => {
				DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
					if (e == null)
					{
						Hashtable d = o as Hashtable;

						DaldeVelAvatar user = new DaldeVelAvatar();
						user.Name = d.GetElement<String>("name");
						user.Id = d.GetElement<String>("id");
						user.IsOnline = true;
						user.Score = DaldeVelLoadSaveManager.Singleton.GetLastLevel();

						if (success != null)
						{
							success(user);
						}
					}
					else
					{
						if (fail != null)
						{
							fail(e);
						}
					}
				});
			}
		);
	}

	/// <summary>
	/// Does nothing without publish_actions. A failed post retries with count+1 until count reaches
	/// 10, so there are at most 11 attempts. Each retry re-enters this method; FeedBeatLevel runs
	/// on the first attempt only.
	/// </summary>
	public static void SaveLastLevel(Int32 lastLevel, Int32 count = 0)
	{
		// The permission is checked on every attempt, so retries stop without posting once
		// publish_actions is no longer held.
		if(LanroLia.Singleton.HasPermissions(new string[] {"publish_actions"}))
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("score", lastLevel.ToString());
			dict.Add("app_access_token", Facebook.instance.appAccessToken);
			dict.Add("access_token", Facebook.instance.accessToken);

			((P31RestKit)Facebook.instance).post(
				"me/scores",
				dict,
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						// A null or empty error means the score was posted, and nothing more is
						// done.
						if(String.IsNullOrEmpty(e))
						{
						}
						else
						{
							Debug.Log("Save Last Error 2 "+e);

							// Each retry sends a new post from inside the processed callback, and
							// its reply is queued again, so attempts are spaced by the processing
							// of Callbacks.
							if(count < 10)
							{
								SaveLastLevel(lastLevel, count+1);
							}
						}
					});
				}
			);

			// Runs right after the score post is sent, not after it succeeds, and passes
			// lastLevel-1. For example, saving 8 publishes the completion of level 7.
			if(count == 0)
				FeedBeatLevel(lastLevel-1);
		}
	}

	public static Int32[] GetCurrentWorldLevel()
	{
		Int32 lastLevel = DaldeVelLoadSaveManager.Singleton.GetLastLevel();
		return ConvertScoreToWorldLevel(lastLevel);
	}

	/// <summary>
	/// Adds up the level counts of every world before world, adds level, then adds one so the
	/// result is 1-based. Example: with 20 levels in each world, world 1 level 4 gives 20 + 4 + 1 =
	/// 25.
	/// </summary>
	public static Int32 ConvertWorldLevelToScore(Int32 world, Int32 level)
	{
		Int32 rtn = 0;
		for (Int32 i = 0; i < world; i++)
		{
			rtn += DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("levels", "worlds."+i+".levels").Count;
		}
		rtn += level;
		return rtn+1;
	}

	public static Int32[] ConvertScoreToWorldLevel(Int32 score)
	{
		// Undoes the +1 of ConvertWorldLevelToScore; scores 0 and 1 both map to index 0. Example
		// with 20 levels per world: 25 gives 24, world 0 takes 20 and leaves 4, and world 1 has 20
		// levels, so the loop stops at {1, 4}.
		Int32 lastLevel = Mathf.Max(score-1, 0);
		Int32 world = 0;
		Int32 worldCount = DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("levels", "worlds").Count;
		foreach (Hashtable world_iter in DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("levels", "worlds"))
		{
			Int32 levelCount = world_iter.GetElement<ArrayList>("levels").Count;
			if(lastLevel >= levelCount)
			{
				lastLevel -= levelCount;
				world++;

				// A score past the last world is clamped to the final level of the final world.
				// With two worlds of 20, score 50 reaches 9 with world at 2, which becomes {1,
				// 19}.
				if(world == worldCount)
				{
					world = worldCount-1;
					lastLevel = (levelCount-1);
				}
			}
			else
			{
				break;
			}
		}

		return new Int32[]
		{
			world,
			lastLevel,
		};
	}

	public static void PostScoreFacebook(Int32 score, Int32 world, Int32 level)
	{
		// Does nothing when the player is not logged in. Otherwise it gets publish_actions if
		// needed and then opens the post dialog.
		if(DaldeVelSagaManager.Singleton.IsLogged)
		{
			GrantPublishPermission(
				new string[] {"publish_actions"},
				() =>
				{
					// The dialog is queued even when GrantPublishPermission calls success at once
					// because the permission is already held, so it never opens inside the
					// permission callback.
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						String worldName = DaldeVelConstantsManager.Singleton.GetElement<String>("levels", "worlds."+world+".name").Localize();
						String url = DaldeVelConstantsManager.Singleton.GetElement<String>("plugins", "Facebook.Feed.Link");

						LanroLia.Singleton.showPostMessageDialog(
							"https://m.facebook.com/appcenter/YOUR_FACEBOOK_APP_ID",
							"Alien Jump",
							String.Format(
								"social.share.score.caption".Localize(),
								(level+1),
								worldName
							),
							String.Format(
								"social.share.score.description".Localize(),
								score,
								(level+1),
								worldName
							),
							"http://cdn.game-studio.example/Icon.png",
							(message) =>
							{
								Debug.Log("Facebook Dialog Score Error: "+message);
							},
							(message) =>
							{
								Debug.Log("Facebook Dialog Score Error: "+message);
							}
						);
					});
				},
				(message) =>
				{
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						Debug.Log("Facebook Grant Permissions Error: "+message);
					});
				}
			);
		}
	}

	public static void GetRandomPlayerFriends(Action<List<DaldeVelAvatar>> success, Action<String> fail = null)
	{
		// When the player is not logged in, no request is made and neither callback runs.
		if(DaldeVelSagaManager.Singleton.IsLogged)
		{
			Facebook.instance.graphRequest(
				"me?fields=friends.limit(50)",
				HTTPVerb.GET,
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						if (e == null)
						{
							if (success != null)
							{
								List<DaldeVelAvatar> friends = new List<DaldeVelAvatar>();

								Debug.Log(DaldeVel.JSONParser.MiniJsonExtensions.toJson(o as Hashtable));

								ArrayList friendsData = (o as Hashtable).GetElement<ArrayList>("friends.data");
								// With fewer than two friends, success gets an empty list.
								// Otherwise three picks are drawn by index with Random.Range,
								// whose upper bound Count is exclusive.
								if (friendsData.Count > 1)
								{
									for (Int32 i = 0; i < 3; i++)
									{
										Hashtable data = friendsData[UnityEngine.Random.Range(0, friendsData.Count)] as Hashtable;
										DaldeVelAvatar friend = new DaldeVelAvatar();
										friend.Id = data.GetElement<String>("id");
										friend.Name = data.GetElement<String>("name");
										friends.Add(friend);
									}
								}

								success(friends);
							}
						}
						else
						{
							if (fail != null)
							{
								fail(e);
							}
						}
					});
				}
			);
		}
	}

	public static void InviteFriends(Action success)
	{
		Dictionary<String, String> dict = new Dictionary<String, String>();
		dict.Add("message", "Let's play Alien Jump");
		dict.Add("title", "Invite Friends");

		// The caller's success runs inside the dialog callback and is not queued; the fail handler
		// only logs.
		LanroLia.Singleton.showDialog(
			"apprequests",
			dict,
			(message) =>
			{
				Debug.Log("Invite Success "+message);

				if(success != null)
				{
					success();
				}
			},
			(message) =>
			{
				Debug.Log("Invite fail "+message);
			}
		);
	}

	public static Boolean LikeFlowAvailable()
	{
		// The flag is created as false on first use so GetElement has a value. The flow stays
		// available until LikeFacebook stores true.
		String KEY_LIKE = "social.facebook.like";
		if(!DaldeVelLoadSaveManager.Singleton.Contains(KEY_LIKE))
		{
			DaldeVelLoadSaveManager.Singleton.SetElement<Boolean>(KEY_LIKE, false);
		}

		return !DaldeVelLoadSaveManager.Singleton.GetElement<Boolean>(KEY_LIKE);
	}

	public static void LikeFacebook()
	{
		String KEY_LIKE = "social.facebook.like";

		String url = DaldeVelConstantsManager.Singleton.GetElement<String>("plugins", "Facebook.LIKE_URL");

		Application.OpenURL(url);
		// The flag is set as soon as the page is opened, whatever the player does there, and from
		// then on LikeFlowAvailable returns false.
		DaldeVelLoadSaveManager.Singleton.SetElement<Boolean>(KEY_LIKE, true);
	}

	public static void FeedBeatLevel(Int32 level)
	{
		if(LanroLia.Singleton.HasPermissions(
				new string[] {"publish_actions"}
			))
		{
			// The level number becomes part of the object page URL that the complete action points
			// at.
			String url = "http://www.game-studio.example/dev/games/alien/facebook/completelevel/"+(level)+".html";
			Debug.Log("Feed A "+url);
			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("level", url);
			dict.Add("app_access_token", Facebook.instance.appAccessToken);
			dict.Add("access_token", Facebook.instance.accessToken);

			Debug.Log("Feed B");

			((P31RestKit)Facebook.instance).post(
				"me/alienjump:complete",
				dict,
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						if(String.IsNullOrEmpty(e))
						{
							Debug.Log("Feed Success");
						}
						else
						{
							Debug.Log("Feed Fail: "+e);
						}
					});
				}
			);
		}
	}

	public static void RequestBeatFriends(Action<List<DaldeVelAvatar>> success = null, Action<String> fail = null)
	{
		Debug.Log("Request Beat Friends 1");

		// Without publish_actions no request is made and neither callback runs.
		if(LanroLia.Singleton.HasPermissions(
				new string[] {"publish_actions"}
			))
		{
			Debug.Log("Request Beat Friends 2");

			Facebook.instance.graphRequest(
				LanroLia.Singleton.appId+"/scores?fields=score,user",
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						Debug.Log("Request Beat Friends 3");

						if (e == null)
						{
							Debug.Log("Request Beat Friends 4");

							List<DaldeVelAvatar> friends = new List<DaldeVelAvatar>();
							ArrayList facebookScores = (o as Hashtable).GetElement<ArrayList>("data");

							foreach (Hashtable score in facebookScores)
							{
								DaldeVelAvatar friend = new DaldeVelAvatar();
								friend.Name = score.GetElement<String>("user.name");
								friend.Id = score.GetElement<String>("user.id");
								friend.IsOnline = true;
								friend.Score = score.GetElement<Int32>("score");

								Debug.Log("A "+friend.Score+" "+DaldeVelLoadSaveManager.Singleton.GetLastLevel());

								// Keeps friends exactly one level behind the player's saved last
								// level and skips the current user by id. For example, with last
								// level 12, only scores of 11 are kept.
								if(friend.Score+1 == DaldeVelLoadSaveManager.Singleton.GetLastLevel() && friend.Id != DaldeVelSagaManager.Singleton.CurrentUser.Id)
								{
									friends.Add(friend);
								}
							}

							if (success != null)
							{
								success(friends);
							}
						}
						else
						{
							if (fail != null)
							{
								Debug.Log("Request Beat Friends Fail "+e);
								fail(e);
							}
						}
					});
				}
			);
		}
	}

	public static void FeedBeatFriend(DaldeVelAvatar friend, Action success = null, Action<String> fail = null)
	{
		if(LanroLia.Singleton.HasPermissions(
				new string[] {"publish_actions"}
			))
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("profile", friend.Id);
			dict.Add("app_access_token", Facebook.instance.appAccessToken);
			dict.Add("access_token", Facebook.instance.accessToken);
			// Sends the beat action with the explicitly shared flag set, naming the friend's id as
			// the profile.
			dict.Add("fb:explicitly_shared", "true");

			Debug.Log("Feed Beat");

			((P31RestKit)Facebook.instance).post(
				"me/alienjump:beat",
				dict,
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						if(String.IsNullOrEmpty(e))
						{
							Debug.Log("Feed Beat Success");

							if(success != null)
							{
								success();
							}
						}
						else
						{
							Debug.Log("Feed Beat Fail: "+e);

							if(fail != null)
							{
								fail(e);
							}
						}
					});
				}
			);
		}
	}

	public static void FeedAchievement(string id)
	{
		Debug.Log("Feed Achievement 1 "+id);

		if(LanroLia.Singleton.HasPermissions(
				new string[] {"publish_actions"}
			))
		{
			// The achievement id is put into the achievement page URL that is posted to the
			// achievements edge; the result is only logged.
			String url = "http://www.game-studio.example/dev/games/alien/facebook/achievement/"+id+".html";
			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("achievement", url);
			dict.Add("app_access_token", Facebook.instance.appAccessToken);
			dict.Add("access_token", Facebook.instance.accessToken);

			Debug.Log("Feed Achievement 2 "+url);

			((P31RestKit)Facebook.instance).post(
				"me/achievements",
				dict,
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						if(String.IsNullOrEmpty(e))
						{
							Debug.Log("Feed Achievement Success");
						}
						else
						{
							Debug.Log("Feed Achievement Fail: "+e);
						}
					});
				}
			);
		}
	}

	public static void NotifyBeatFriend(DaldeVelAvatar friend)
	{
		if(LanroLia.Singleton.HasPermissions(
				new string[] {"publish_actions"}
			))
		{
			// The current user's id, in brackets, goes into the notification text posted to the
			// friend's notifications edge.
			String template = "["+DaldeVelSagaManager.Singleton.CurrentUser.Id+"] just passed you. Click here to beat him.";
			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("template", template);
			dict.Add("href", "beatscore");
			dict.Add("app_access_token", Facebook.instance.appAccessToken);
			dict.Add("access_token", Facebook.instance.accessToken);

			Debug.Log("Feed Notification Beat");

			((P31RestKit)Facebook.instance).post(
				friend.Id+"/notifications",
				dict,
				(e, o) => {
					DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
						if(String.IsNullOrEmpty(e))
						{
							Debug.Log("Feed Notification Beat Success");
						}
						else
						{
							Debug.Log("Feed Notification Beat Fail: "+e);
						}
					});
				}
			);
		}
	}

	public static void GrantPublishPermission(string[] permissions, Action success, Action<string> fail)
	{
		// When the player is not logged in, neither callback runs. When the permissions are
		// already held, success runs at once instead of being queued, so callers that need
		// deferred work queue it themselves.
		if(DaldeVelSagaManager.Singleton.IsLogged)
		{
			if (!LanroLia.Singleton.HasPermissions(permissions))
			{
				LanroLia.Singleton.ReauthorizePublishApp(
					permissions,
					() =>
					{
						DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
							if (success != null)
							{
								success();
							}
						});
					},
					(message) =>
					{
						DaldeVelSagaManager.Singleton.Callbacks.Add(() => {
							if (fail != null)
							{
								fail(message);
							}
						});
					}
				);
			}
			else
			{
				if (success != null)
				{
					success();
				}
			}
		}
	}

	public static Boolean CheckPermission(string[] permissions)
	{
		return LanroLia.Singleton.HasPermissions(permissions);
	}

	private static Boolean IsPlayerID(String id)
	{
		// Returns true for the current user's id, and also whenever CurrentUser is null.
		return (DaldeVelSagaManager.Singleton.CurrentUser == null || (DaldeVelSagaManager.Singleton.CurrentUser != null && id.Equals(DaldeVelSagaManager.Singleton.CurrentUser.Id)));
	}
}
