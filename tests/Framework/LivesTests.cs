using System;
using DaldeVel.Manager;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	/// <summary>
	/// Constants/saga: 5 lives at first; a life comes back after 30, 25, 20, 20, 15 or 15 minutes
	/// for 0 to 5 lives held.
	/// </summary>
	public class LivesTests : FrameworkTestBase
	{
		static DaldeVelSagaManager Saga { get { return DaldeVelSagaManager.Singleton; } }

		static void Hold(int lives, double lastRechargeMinutesAgo)
		{
			DaldeVelLoadSaveManager.Singleton.SetElement<int>("saga.lifesystem.life", lives);
			DaldeVelLoadSaveManager.Singleton.SetElement<long>("saga.lifesystem.lastRecharge", DateTime.Now.AddMinutes(-lastRechargeMinutesAgo).Ticks);
		}

		static void AssertMinutesLeft(double expected)
		{
			Assert.InRange(Saga.GetTimeLeftNextLife().TotalMinutes, expected - 0.05, expected + 0.05);
		}

		// Job 13: initial lives, losing, recharging over time, adding.
		[Fact]
		public void Lives_StartLoseRechargeAndAdd()
		{
			Assert.Equal(5, Saga.UpdateLife());
			Assert.Equal(4, Saga.LostLife());
			Assert.Equal(3, Saga.LostLife());
			AssertMinutesLeft(15);

			// 20 minutes pass at 3 lives.
			long anchor = DaldeVelLoadSaveManager.Singleton.GetElement<long>("saga.lifesystem.lastRecharge");
			DaldeVelLoadSaveManager.Singleton.SetElement<long>("saga.lifesystem.lastRecharge", anchor - TimeSpan.FromMinutes(20).Ticks);
			Assert.Equal(4, Saga.UpdateLife());

			Saga.AddLife(4);
			Assert.Equal(8, Saga.UpdateLife());
		}

		[Theory]
		[InlineData(4, 14, 4, 1)]
		[InlineData(4, 16, 5, 14)]     // one life back; the clock moves on by one interval
		[InlineData(0, 29, 0, 1)]
		[InlineData(0, 31, 1, 24)]
		[InlineData(2, 21, 3, 19)]
		[InlineData(4, -10, 4, 15)]    // a recharge time in the future (clock set back) counts from now
		public void UpdateLife_RechargesAfterTheIntervalForTheLivesHeld(int lives, double minutesAgo, int livesAfter, double minutesLeft)
		{
			Hold(lives, minutesAgo);
			Assert.Equal(livesAfter, Saga.UpdateLife());
			AssertMinutesLeft(minutesLeft);
		}

		[Theory]
		[InlineData(4, 10, 3, 5)]      // the countdown under way is kept
		[InlineData(5, 0, 4, 15)]
		[InlineData(4, 16, 4, 14)]     // the life already due comes back first
		[InlineData(0, 10, 0, 20)]     // never below zero
		public void LostLife_KeepsTheCountdownToTheNextLife(int lives, double minutesAgo, int livesAfter, double minutesLeft)
		{
			Hold(lives, minutesAgo);
			Assert.Equal(livesAfter, Saga.LostLife());
			AssertMinutesLeft(minutesLeft);
		}
	}
}
