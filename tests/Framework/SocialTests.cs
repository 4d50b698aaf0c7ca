/*
 * Drives DaldeVelSagaSocialFacade, LanroLia and BHUtil against a scripted social back end.
 * UseFacebook fills that back end with the player, the friends, the declined permissions and the
 * graph paths that fail. Most facade requests are answered only when Host.Frame runs the pump, so
 * tests advance a frame before checking results. Scores are flat level numbers, converted to and
 * from world and level over worlds of 4, 3 and 1 levels. This ties friend grouping, beat checks
 * and score posting to the save data's unlock keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DaldeVel;
using DaldeVel.Manager;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class SocialTests : FrameworkTestBase
	{
		// App scores are flat level numbers over worlds of 4, 3 and 1 levels: Bia 6 is world 1
		// level 1, Eva 4 world 0 level 3, Caio 2 world 0 level 1; Duda has not installed the game.
		const string People = "{'me':{'id':'1001','name':'Ana','gender':'female','score':3," +
			"'likes':[{'id':'501','name':'Trucks','category':'Games'},{'id':'502','name':'Trucks','category':'Music'}]}," +
			"'friends':[{'id':'1002','name':'Bia','score':6},{'id':'1003','name':'Caio','score':2}," +
			"{'id':'1004','name':'Duda','score':5,'installed':false},{'id':'1005','name':'Eva','score':4}]";

		/// <summary>
		/// Joins the avatar names with commas so a whole group compares as one string. An empty
		/// group gives "".
		/// </summary>
		static string Names(List<DaldeVelAvatar> avatars)
		{
			return string.Join(",", avatars.Select(a => a.Name));
		}

		// Job 15: friends by world and level, the picture and the player's avatar, run by the pump.
		[Fact]
		public void Facade_GetsFriendsByWorldAndLevel()
		{
			UseFacebook(People + "}");
			LogIn();
			List<List<DaldeVelAvatar>> byWorld = null;
			List<List<DaldeVelAvatar>> byLevel = null;
			string picture = null;

			DaldeVelSagaSocialFacade.GetWorldFriends(list => byWorld = list, message => Assert.Fail(message));
			DaldeVelSagaSocialFacade.GetLevelFriends(0, list => byLevel = list, message => Assert.Fail(message));
			DaldeVelSagaSocialFacade.GetPictureURL(url => picture = url, message => Assert.Fail(message));
			// Still null here, because the answer waits for the next frame.
			Assert.Null(byWorld);
			Host.Frame();

			// Friends are grouped by world: world 0 holds scores 4 and 2, world 1 holds score 6,
			// and world 2 holds nobody. The friend marked as not installed is left out even though
			// its score of 5 is in range.
			Assert.Equal(new[] { "Eva,Caio", "Bia", "" }, byWorld.Select(Names));
			// GetLevelFriends(0) lists world 0's four levels by index. Score 2 is level index 1
			// and score 4 is index 3.
			Assert.Equal(new[] { "", "Caio", "", "Eva" }, byLevel.Select(Names));
			// Score 6 minus world 0's 4 levels is the second level of world 1, which is index 1.
			Assert.Equal(1, byWorld[1][0].Level);
			// Friend image paths carry no size parameter, while the player's picture URL asks for
			// the square type.
			Assert.Equal("https://graph.facebook.com/1002/picture", byWorld[1][0].ImagePath);
			Assert.Equal("https://graph.facebook.com/1001/picture?type=square", picture);
			Assert.Equal("Ana", DaldeVelSagaManager.Singleton.CurrentUser.Name);
		}

		[Fact]
		public void Facade_FailsOutsideASession()
		{
			// Initialize runs without LogIn, so there is no active session.
			RALTEDEX.Singleton.Initialize();
			string failed = null;
			bool answered = false;

			DaldeVelSagaSocialFacade.GetWorldFriends(list => answered = true, message => failed = message);
			DaldeVelSagaSocialFacade.GetRandomPlayerFriends(list => answered = true, message => answered = true);
			DaldeVelSagaSocialFacade.InviteFriends(() => answered = true);
			Host.Frame();

			// Only GetWorldFriends reports the missing token. GetRandomPlayerFriends and
			// InviteFriends call neither callback, and the current user's image path stays empty.
			Assert.StartsWith("An active access token", failed);
			Assert.False(answered);
			Assert.Equal(string.Empty, DaldeVelSagaManager.Singleton.CurrentUser.ImagePath);
		}

		// Flat level numbers from 1 over worlds of 4, 3 and 1 levels, and back; scores out of
		// range go to the first or the last level.
		[Theory]
		[InlineData(0, 0, 0, 1)]
		[InlineData(1, 0, 0, 1)]
		[InlineData(4, 0, 3, 4)]
		[InlineData(5, 1, 0, 5)]
		[InlineData(7, 1, 2, 7)]
		[InlineData(8, 2, 0, 8)]
		[InlineData(9, 2, 0, 8)]
		[InlineData(100, 2, 0, 8)]
		public void Conversion_BetweenScoreAndWorldLevel(int score, int world, int level, int flat)
		{
			// Score 0 is raised to world 0 level 0, which is flat 1. Scores of 9 or more drop to
			// the last level, world 2 level 0, which is flat 8. In range, score 7 is 7 - 4 = the
			// third level of world 1, index 2.
			Assert.Equal(new[] { world, level }, DaldeVelSagaSocialFacade.ConvertScoreToWorldLevel(score));
			Assert.Equal(flat, DaldeVelSagaSocialFacade.ConvertWorldLevelToScore(world, level));
		}

		[Fact]
		public void GetCurrentWorldLevel_IsTheFurthestOpenLevel()
		{
			// Opening level index 1 of an open world 1 makes [1, 1] the furthest open level.
			DaldeVelLoadSaveManager.Singleton.SetElement<bool>("world.1.unlocked", true);
			DaldeVelLoadSaveManager.Singleton.SetElement<bool>("level.1.1.unlocked", true);
			Assert.Equal(new[] { 1, 1 }, DaldeVelSagaSocialFacade.GetCurrentWorldLevel());
		}

		// Publishing needs publish_actions: the score and the level feed go out only once it is granted.
		[Theory]
		[InlineData("", true)]
		[InlineData("publish_actions", false)]
		public void Publishing_NeedsThePublishPermission(string declined, bool granted)
		{
			// The declined value goes inside the permission list. In the empty case the list holds
			// an empty string, which declines nothing.
			UseFacebook(People + ",'declinedPermissions':['" + declined + "']}");
			LogIn();
			string answer = null;
			int score = -1;

			// user_games_activity is held after LogIn, and an empty request passes.
			// publish_actions is missing until AuthorizeApp grants it.
			Assert.True(DaldeVelSagaSocialFacade.CheckPermission(new[] { "user_games_activity" }));
			Assert.True(LanroLia.Singleton.HasPermissions(new string[0]));
			Assert.False(DaldeVelSagaSocialFacade.CheckPermission(new[] { "publish_actions" }));

			// AuthorizeApp is answered on the next frame. A decline calls the failure callback
			// with a message naming the permission.
			DaldeVelSagaSocialFacade.AuthorizeApp(() => answer = "granted", message => answer = message);
			Assert.Null(answer);
			Host.Frame();
			Assert.Equal(granted ? "granted" : "The user denied the permissions: publish_actions", answer);
			Assert.Equal(granted, DaldeVelSagaSocialFacade.CheckPermission(new[] { "publish_actions", "user_games_activity" }));

			// SaveLastLevel(5) posts score 5 and a completed-level action, and FeedAchievement
			// posts an achievement. Both go out only with publish_actions, so without it the score
			// stays at the People value of 3.
			DaldeVelSagaSocialFacade.SaveLastLevel(5);
			DaldeVelSagaSocialFacade.FeedAchievement("first");
			Host.Frame();
			LanroLia.Singleton.getScore("me", (error, result) => score = ((Hashtable)result).GetElement<int>("data.0.score"));

			Assert.Equal(granted ? 5 : 3, score);
			// Flat level 5 is published as completed-level page 4, one less than the saved level.
			Assert.Equal(granted, Printed("Facebook: POST me/alienjump:complete {level=http://www.game-studio.example/dev/games/alien/facebook/completelevel/4.html}"));
			Assert.Equal(granted, Printed("Facebook: POST me/achievements {achievement=http://www.game-studio.example/dev/games/alien/facebook/achievement/first.html}"));
		}

		[Fact]
		public void Dialogs_ShareTheScoreAndInviteFriends()
		{
			UseFacebook(People + "}");
			LogIn();
			bool invited = false;

			// World 1 level index 2 shows as "level 3 of Beach", so the caption counts levels from
			// 1. The feed dialog opens only after a frame.
			DaldeVelSagaSocialFacade.PostScoreFacebook(120, 1, 2);
			Assert.False(Printed("showDialog(feed"));
			Host.Frame();
			// InviteFriends opens the app-request dialog and answers at once, without waiting for
			// a frame.
			DaldeVelSagaSocialFacade.InviteFriends(() => invited = true);

			Assert.True(Printed("caption=I finished level 3 of Beach!, description=I scored 120 points on level 3 of Beach. Can you beat me?"));
			Assert.True(invited);
			Assert.True(Printed("Facebook: showDialog(apprequests, {message=Let's play Alien Jump, title=Invite Friends})"));
		}

		// Three picks among the friends, or none with a single friend.
		[Theory]
		[InlineData("{'id':'1002','name':'Bia'}", 0)]
		[InlineData("{'id':'1002','name':'Bia'},{'id':'1003','name':'Caio'}", 3)]
		public void RandomFriends_PicksThreeAmongSeveral(string friends, int picks)
		{
			// A single friend yields no picks, while two friends yield three. So one friend can be
			// picked more than once.
			UseFacebook("{'me':{'id':'1001','name':'Ana'},'friends':[" + friends + "]}");
			LogIn();
			List<DaldeVelAvatar> picked = null;

			DaldeVelSagaSocialFacade.GetRandomPlayerFriends(list => picked = list, message => Assert.Fail(message));
			Host.Frame();

			Assert.Equal(picks, picked.Count);
			Assert.All(picked, friend => Assert.Contains(friend.Id, new[] { "1002", "1003" }));
		}

		// With world 1 open the player is at level 5: Eva (4) was just passed. The first request
		// of the app's scores fails and is reported to the caller.
		[Fact]
		public void BeatFriends_AreThoseJustPassed()
		{
			// graphErrors makes the first request to the app's scores path fail with a service
			// error, and the next request succeeds.
			UseFacebook(People + ",'graphErrors':{'000000000000000/scores':1}}");
			LogIn();
			// AuthorizeApp accepts null callbacks here.
			DaldeVelSagaSocialFacade.AuthorizeApp(null, null);
			Host.Frame();
			// With world 1 open the player's flat level is 5. Of the friends below that, only the
			// one at score 4 comes back; the one at score 2 does not.
			DaldeVelLoadSaveManager.Singleton.SetElement<bool>("world.1.unlocked", true);
			List<DaldeVelAvatar> beaten = null;
			string failed = null;
			bool fed = false;

			DaldeVelSagaSocialFacade.RequestBeatFriends(list => beaten = list, message => failed = message);
			Host.Frame();
			Assert.Equal("(#2) Service temporarily unavailable", failed);
			Assert.Null(beaten);

			// This overload takes only a success callback.
			DaldeVelSagaSocialFacade.RequestBeatFriends(list => beaten = list);
			Host.Frame();
			Assert.Equal("Eva", Names(beaten));

			// FeedBeatFriend posts a beat action that names the friend's profile, and
			// NotifyBeatFriend sends that friend a notification. Both go out on the next frame.
			DaldeVelSagaSocialFacade.FeedBeatFriend(beaten[0], () => fed = true, message => Assert.Fail(message));
			DaldeVelSagaSocialFacade.NotifyBeatFriend(beaten[0]);
			Host.Frame();

			Assert.True(fed);
			Assert.True(Printed("Facebook: POST me/alienjump:beat {profile=1005, fb:explicitly_shared=true}"));
			Assert.True(Printed("Facebook: POST 1005/notifications {template=[1001] just passed you. Click here to beat him., href=beatscore}"));
		}

		[Fact]
		public void LikeFlow_IsOfferedUntilThePageIsOpened()
		{
			// The like flow is offered while the like page has not been opened. LikeFacebook opens
			// the page and records it, which ends the offer.
			Assert.True(DaldeVelSagaSocialFacade.LikeFlowAvailable());
			Assert.False(BHUtil.Singleton.LikedFacebook());

			BHUtil.Singleton.LikeFacebook();

			Assert.Contains("Application.OpenURL https://example.com/ixdalia/like", Output);
			Assert.False(DaldeVelSagaSocialFacade.LikeFlowAvailable());
			Assert.True(BHUtil.Singleton.LikedFacebook());
		}

		[Fact]
		public void LanroLia_PicturesLeaderboardAndAnalytics()
		{
			UseFacebook(People + "}");
			LogIn();
			string picture = null;
			ArrayList board = null;
			bool? male = null;
			Dictionary<string, string> likes = null;
			int metrics = 0;

			// These LanroLia calls answer at once, without a frame.
			LanroLia.Singleton.GetPicture("1002", url => picture = url, error => Assert.Fail(error));
			LanroLia.Singleton.GetLeaderboard(o => board = ((Hashtable)o).GetElement<ArrayList>("data"), error => Assert.Fail(error));
			// The gender callback gets false for a female profile. Likes are reported only for the
			// Games category, so the Music like with the same name is dropped. The metrics
			// callback runs four times.
			LanroLia.Singleton.AnalyticsFacebook(isMale => male = isMale, (name, events, timed) => likes = events, (name, group) => metrics++);

			Assert.Equal("https://graph.facebook.com/1002/picture?type=square", picture);
			Assert.Equal(4, board.Count);
			Assert.False(male);
			Assert.Equal(new Dictionary<string, string> { { "Trucks", "Games" } }, likes);
			Assert.Equal(4, metrics);

			// Failed profile and likes requests send no analytics.
			UseFacebook(People + ",'graphErrors':{'me':1,'me/likes':1}}");
			// With the profile and likes requests failing, neither the gender nor the likes
			// callback runs, and the metric count stays at 4.
			LanroLia.Singleton.AnalyticsFacebook(isMale => Assert.Fail("gender"), (name, events, timed) => Assert.Fail(name), (name, group) => metrics++);
			Assert.Equal(4, metrics);

			// After logout, a picture request goes to the error callback.
			LanroLia.Singleton.logout();
			string failed = null;
			LanroLia.Singleton.GetPicture("1002", url => Assert.Fail(url), error => failed = error);
			Assert.NotNull(failed);
		}
	}
}
