/*
 * Checks the start-up of the RALTEDEX singleton and its helpers through the test host. Initialize
 * starts analytics and the social service. The saga manager's callback list is drained on each
 * frame. Helper calls add components under the BHAPI object, and toArrayString turns an ArrayList
 * into a string array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DaldeVel;
using DaldeVel.Manager;
using DaldeVel.Manager.Data;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class RaltedexTests : FrameworkTestBase
	{
		// The services start from the constants, and the BHAPI pump runs the saga callbacks from
		// the next frame on, in order, across scene loads, past one that throws.
		[Fact]
		public void Initialize_StartsServicesAndTheBhapiPump()
		{
			Host.RegisterScene("FrameworkEmpty", () => { });
			// Initialize runs before the scene load, and callbacks queued before any frame stay
			// unrun, as the empty string checked just before Host.Frame shows.
			RALTEDEX.Singleton.Initialize();
			List<Action> callbacks = DaldeVelSagaManager.Singleton.Callbacks;
			string ran = "";

			Assert.Contains("Flurry: startSession(EXAMPLEFLURRYKEY0000, False, False)", Output);
			Assert.Contains("Facebook: init", Output);
			Assert.Equal("000000000000000", LanroLia.Singleton.appId);

			Host.LoadScene("FrameworkEmpty");
			callbacks.Add(() => ran += "a");
			// The throwing callback sits between the other two. The expected "ab" shows that the
			// pump catches the exception, prints its message and goes on with the next callback.
			// The list is left empty afterwards.
			callbacks.Add(() => { throw new InvalidOperationException("broken callback"); });
			callbacks.Add(() => ran += "b");
			Assert.Equal("", ran);
			// One frame runs all three queued callbacks, in the order they were added.
			Host.Frame();

			Assert.Equal("ab", ran);
			Assert.Empty(callbacks);
			Assert.Contains(Output, line => line.Contains("broken callback"));
		}

		// Job 20: RALTEDEX's helpers and the community stub as written.
		[Fact]
		public void Helpers_AddComponentsUnderBhapiAndConvertLists()
		{
			AudioSource source = RALTEDEX.Singleton.AddComponent<AudioSource>();
			// The Type overload also creates its own child object, separate from the one made for
			// the AudioSource.
			Component other = RALTEDEX.Singleton.AddComponent(typeof(BoxCollider));

			Assert.Same(RALTEDEX.Singleton.BHAPIObject.transform, source.transform.parent);
			Assert.Same(RALTEDEX.Singleton.BHAPIObject.transform, other.transform.parent);
			Assert.Equal("UnityEngine.AudioSource", source.gameObject.name);
			Assert.NotSame(source.gameObject, other.gameObject);

			Assert.Equal(new[] { "a", "b" }, RALTEDEX.toArrayString(new ArrayList { "a", "b" }));
			Assert.Empty(RALTEDEX.toArrayString(new ArrayList()));
			// A non-string element makes the whole conversion throw InvalidCastException instead
			// of skipping that element.
			Assert.Throws<InvalidCastException>(() => RALTEDEX.toArrayString(new ArrayList { "a", 1 }));

			int entries = -1;
			bool answered = false;
			// The community stub answers the leaderboard request at once with five entries.
			// GetUserInfo never calls either of its callbacks, so answered stays false.
			BHCommunity.Singleton.GetLeaderboardInfo(10, LeaderboardType.Friends, (user, list) => entries = list.Count, message => Assert.Fail(message));
			BHCommunity.Singleton.GetUserInfo("1001", user => answered = true, () => answered = true);
			BHAds.Singleton.InitialializeAds();
			Assert.Equal(5, entries);
			Assert.False(answered);
		}
	}
}
