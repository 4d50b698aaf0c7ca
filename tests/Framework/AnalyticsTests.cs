using System;
using System.Collections;
using System.Collections.Generic;
using DaldeVel;
using DaldeVel.JSONParser;
using DaldeVel.Manager;
using IxdaLia.Manager;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class AnalyticsTests : FrameworkTestBase
	{
		// Job 16: Flurry events with parameters, a timed event ended, the session and gameplay counts.
		[Fact]
		public void Analytics_LogsEventsAndCounts()
		{
			// A non-empty key opens the session, which is why startSession is the first expected
			// line.
			BHFlurry.Singleton.Initialize("KEY");
			AnalyticsManager.MainMenu.OnPlay.LogEvent();
			// Parameters print in braces in the order passed, and the bool prints as True, as C#
			// writes it.
			AnalyticsManager.InGame.OnFinishLevel.LogEvent(new FlurryEvent.Param("level", 3), new FlurryEvent.Param("won", true));
			BHAnalytics.Singleton.FlurryLogEvent("Level", true, new Dictionary<string, string> { { "world", "farm" } });
			BHAnalytics.Singleton.FlurryEndLogEvent("Level");
			BHFlurry.Singleton.EndSession();

			Assert.Equal(new[]
			{
				"Flurry: startSession(KEY, False, False)",
				"Flurry: logEvent(MainMenu.OnPlay, timed=False)",
				"Flurry: logEvent(InGame.OnFinishLevel, {level=3, won=True}, timed=False)",
				"Flurry: logEvent(Level, {world=farm}, timed=True)",
				"Flurry: endTimedEvent(Level)",
				"Flurry: endSession()",
			}, Output);

			// Two plays of 90 s and 30 s earning 25 and 5: count 2, lifetime (90+30)/60 = 2
			// minutes, average 2/2 = 1 minute, earned 25+5 = 30.
			DaldeVelAnalyticsManager analytics = DaldeVelAnalyticsManager.Singleton;
			analytics.AddGamePlayInfo(90f, 25);
			analytics.AddGamePlayInfo(30f, 5);
			// The spent 100 is the price the store's local data holds for this item.
			analytics.BuyEvent(DaldeVelStoreManager.Singleton.GetItemLocalData("hat_cap"));

			Assert.Equal(2, analytics.GameplayCount);
			Assert.Equal(2.0, analytics.GameplayLifeTime, 6);
			Assert.Equal(1.0, analytics.AverageGameDuration, 6);
			Assert.Equal(30.0, analytics.CurrencyEarned);
			Assert.Equal(100.0, analytics.CurrencySpent);
			Assert.Equal(0.0, analytics.CurrencyBought);
		}

		/// <summary>
		/// A null or empty key leaves Flurry silent, so not even the session start or end is
		/// printed.
		/// </summary>
		[Theory]
		[InlineData(null)]
		[InlineData("")]
		public void Flurry_StaysSilentWithoutAKey(string key)
		{
			BHFlurry.Singleton.Initialize(key);
			AnalyticsManager.MainMenu.Opened.LogEvent(new FlurryEvent.Param("state", "on"));
			BHAnalytics.Singleton.FlurryLogEvent("Level", true);
			BHAnalytics.Singleton.FlurryEndLogEvent("Level");
			BHFlurry.Singleton.EndSession();

			Assert.Empty(Output);
		}

		// Time out of gameplay is added to the app's lifetime in steps of half a minute at least;
		// a session over two hours long is taken for an error and dropped.
		[Theory]
		[InlineData(1.0, false, 1.0)]
		[InlineData(0.25, false, 0.0)]
		[InlineData(1.0, true, 0.0)]
		[InlineData(130.0, false, 0.0)]
		public void SessionTime_IsAddedOutOfGameplay(double minutesAgo, bool inGameplay, double lifeTime)
		{
			DaldeVelAnalyticsManager analytics = DaldeVelAnalyticsManager.Singleton;
			// Time during gameplay is kept out of LifeTime, as the third case shows.
			analytics.IsGameplayActive = inGameplay;
			// Cases: 1 minute adds 1.0, 0.25 minute is under half a minute and adds nothing, and
			// 130 minutes passes two hours and is dropped.
			analytics.SessionStartTime = DateTime.Now.AddMinutes(-minutesAgo);

			// The frame is where the manager adds the session time.
			Host.Frame();

			Assert.Equal(lifeTime, analytics.LifeTime, 2);
		}

		// Pausing counts the session so far; the time away is not counted when the app resumes.
		[Fact]
		public void Pause_EndsTheSession_AndResumeStartsANewOne()
		{
			DaldeVelAnalyticsManager analytics = DaldeVelAnalyticsManager.Singleton;
			analytics.IsGameplayActive = true;
			// Gameplay is active and the session is under half a minute, either of which stops a
			// frame from counting it, yet the pause still adds the 0.4.
			analytics.SessionStartTime = DateTime.Now.AddMinutes(-0.4);

			Host.ApplicationPause(true);
			Assert.Equal(0.4, analytics.LifeTime, 1);

			// The start moved an hour back stands for time away, and resuming starts a new session
			// rather than adding that hour.
			analytics.SessionStartTime = DateTime.Now.AddMinutes(-60);
			Host.ApplicationPause(false);
			Assert.Equal(0.4, analytics.LifeTime, 1);
		}

		[Fact]
		public void MobageEvent_IsLoggedWithEmptyValuesAsNone()
		{
			// The empty level value is sent as "none", and each table lands under its own prefix,
			// evpl. or plst., in the JSON.
			BHAnalytics.Singleton.ReportMobageEvent("play", new Hashtable { { "level", "" } }, new Hashtable { { "name", "Ana" } });

			// Exactly one line is printed, and it is parsed back from JSON so fields can be read
			// by dotted path.
			Hashtable sent = Assert.Single(Output).hashtableFromJson();
			Assert.Equal("play", sent.GetElement<string>("evid"));
			Assert.Equal("GAME", sent.GetElement<string>("evcl"));
			Assert.Equal("000000000000000", sent.GetElement<string>("asku"));
			Assert.Equal("none", sent.GetElement<string>("evpl.level"));
			Assert.Equal("Ana", sent.GetElement<string>("plst.name"));
		}
	}
}
