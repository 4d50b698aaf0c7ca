/*
 * Exercises the rate prompt, whose state lives in three save keys: a chance counter, the time of
 * the last prompt and the version last rated. ShowRateDialog counts a chance and shows an alert
 * popup only when ShouldShowRatePopup passes. The popup's second button rates and opens the store
 * page, while the first only closes it.
 */
using System;
using DaldeVel.Manager;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class RateTests : FrameworkTestBase
	{
		/// <summary>
		/// Shorthand for the save-data singleton that holds the rate keys.
		/// </summary>
		static DaldeVelLoadSaveManager Save { get { return DaldeVelLoadSaveManager.Singleton; } }

		// Job 18: the seventh chance shows the rate popup; rating opens the store page and the
		// popup never comes back for this version.
		[Fact]
		public void RatePopup_ShowsOnTheSeventhChanceUntilRated()
		{
			// The first six calls only raise the counter. The seventh passes the more-than-five
			// check.
			for (int i = 0; i < 6; i++)
			{
				DaldeVelRateManager.ShowRateDialog();
			}
			Assert.Empty(Popups());

			DaldeVelRateManager.ShowRateDialog();

			UIAlertPopup popup = Assert.Single(Popups());
			Assert.Equal("Enjoying IxdaLia?", Label(popup, "AlertTitle"));
			Assert.Equal("Not now", Label(popup, "AlertButton1/Label"));
			Assert.Equal("Rate now", Label(popup, "AlertButton2/Label"));
			Click(popup, "AlertButton2");

			Assert.Empty(Popups());
			Assert.Contains("Application.OpenURL https://example.com/store/ixdalia", Output);
			Assert.False(DaldeVelRateManager.RateAvailable());

			// Moving the last prompt a month back clears the time limit. The twenty calls that
			// follow stay silent only because this version is already rated.
			Save.SetElement<DateTime>("rate.lastReview", DateTime.Now.AddDays(-30));
			for (int i = 0; i < 20; i++)
			{
				DaldeVelRateManager.ShowRateDialog();
			}
			Assert.Empty(Popups());
		}

		[Fact]
		public void NotNow_ClosesWithoutRating()
		{
			// A count of six makes the very next call show the popup.
			Save.SetElement<int>("rate.showCount", 6);
			DaldeVelRateManager.ShowRateDialog();

			Click(Assert.Single(Popups()), "AlertButton1");

			Assert.Empty(Popups());
			Assert.True(DaldeVelRateManager.RateAvailable());
			Assert.DoesNotContain(Output, line => line.StartsWith("Application.OpenURL"));
		}

		// More than five chances, half an hour since the last prompt, and not rated in this version (1.0.0).
		[Theory]
		[InlineData(5, null, null, false)]
		[InlineData(6, null, null, true)]
		[InlineData(6, 1.0, null, true)]
		[InlineData(6, 0.4, null, false)]
		[InlineData(6, null, "1.0.0", false)]
		[InlineData(6, null, "0.9.0", true)]
		public void ShouldShowRatePopup_FollowsCountTimeAndVersion(int shown, double? hoursSinceLastPrompt, string ratedVersion, bool expected)
		{
			Save.SetElement<int>("rate.showCount", shown);
			if (hoursSinceLastPrompt.HasValue)
			{
				Save.SetElement<DateTime>("rate.lastReview", DateTime.Now.AddHours(-hoursSinceLastPrompt.Value));
			}
			if (ratedVersion != null)
			{
				Save.SetElement<string>("rate.lastVersion", ratedVersion);
			}

			Assert.Equal(expected, DaldeVelRateManager.ShouldShowRatePopup());

			// When the popup is due, the check itself resets the counter to zero and stamps the
			// prompt time, so an immediate second check fails on the count.
			if (expected)
			{
				Assert.Equal(0, Save.GetElement<int>("rate.showCount"));
				Assert.InRange(Save.GetElement<DateTime>("rate.lastReview"), DateTime.Now.AddMinutes(-1), DateTime.Now);
				Assert.False(DaldeVelRateManager.ShouldShowRatePopup());
			}
			else if (ratedVersion != "1.0.0")
			{
				// A refused check still counts the chance, so the counter grows by one. The
				// counter is not asserted for the rated-version case.
				Assert.Equal(shown + 1, Save.GetElement<int>("rate.showCount"));
			}
		}
	}
}
