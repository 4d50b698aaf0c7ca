/*
 * Tests DaldeVelLoadSaveManager, a typed key-value store kept in PlayerPrefs. Named helpers for
 * gold, bucks, stars, unlocks and player level sit beside the generic SetElement and GetElement.
 * Values survive Host.Reset, and a read converts the stored value to the type asked for.
 * GetLastLevel turns the unlock keys into a flat level number counted from 1.
 */
using System;
using DaldeVel.Manager;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class SaveDataTests : FrameworkTestBase
	{
		/// <summary>
		/// Shorthand for the save-data singleton.
		/// </summary>
		static DaldeVelLoadSaveManager Save { get { return DaldeVelLoadSaveManager.Singleton; } }

		// Job 11: values kept across a restart (Host.Reset reads the save file again).
		[Fact]
		public void SaveData_IsKeptAcrossARestart()
		{
			DateTime when = new DateTime(2014, 11, 5, 10, 30, 0, DateTimeKind.Local);
			Save.SetGold(120);
			Save.SetBucks(7);
			Save.SetElement<int>("level.0.1.stars", 3);
			Save.SetElement<bool>("level.0.1.unlocked", true);
			Save.SetElement<bool>("world.1.unlocked", true);
			// This value is beyond the int range, so it checks that longs are kept whole rather
			// than cut to an int.
			Save.SetElement<long>("big", 5000000000L);
			Save.SetElement<double>("ratio", 0.125);
			Save.SetElement<string>("name", "Ana");
			Save.SetElement<DateTime>("when", when);
			// AddRPGLevel raises the player level from 0 to 1, which is read back after the reset.
			Save.AddRPGLevel();

			Host.Reset();

			Assert.Equal(120, Save.GetGold());
			Assert.Equal(7, Save.GetBucks());
			Assert.Equal(3, Save.GetStarsLevel(0, 1));
			Assert.True(Save.IsLevelUnlocked(0, 1));
			Assert.False(Save.IsLevelUnlocked(0, 2));
			Assert.True(Save.IsWorldUnlocked(1));
			Assert.False(Save.IsWorldUnlocked(2));
			Assert.Equal(5000000000L, Save.GetElement<long>("big"));
			Assert.Equal(0.125, Save.GetElement<double>("ratio"));
			Assert.Equal("Ana", Save.GetElement<string>("name"));
			Assert.Equal(when, Save.GetElement<DateTime>("when"));
			Assert.Equal(1, Save.GetRPGLevel());
			// Only world 1 is unlocked, and worlds have 4, 3 and 1 levels. The furthest open level
			// is world 1's first, so the flat number is 4 + 1 = 5.
			Assert.Equal(5, Save.GetLastLevel());
		}

		[Fact]
		public void GetElement_ReadsAKeyAsTheTypeAsked()
		{
			Save.SetElement<int>("count", 5);
			Save.SetElement<string>("text", "12");
			Save.SetElement<string>("word", "abc");
			Save.SetElement<bool>("flag", true);

			Assert.Equal("5", Save.GetElement<string>("count"));
			// A stored 5 reads as true for bool, "5" for string and 5 for long. Text that is not a
			// number reads as the type's default, and a missing key reads as the default too.
			Assert.True(Save.GetElement<bool>("count"));
			Assert.Equal(5L, Save.GetElement<long>("count"));
			Assert.Equal(12, Save.GetElement<int>("text"));
			Assert.Equal(0, Save.GetElement<int>("word"));
			Assert.Equal(default(DateTime), Save.GetElement<DateTime>("word"));
			Assert.True(Save.GetElement<bool>("flag"));
			Assert.Equal(0, Save.GetElement<int>("absent"));
			Assert.Null(Save.GetElement<string>("absent"));
			Assert.False(Save.Contains("absent"));

			// A key holds one kind of value at a time.
			Save.SetElement<string>("count", "six");
			// Writing a string under a key that held an int replaces the int entry, so PlayerPrefs
			// no longer reports an int there.
			Assert.Equal(0, PlayerPrefs.GetInt("count", 0));
			Assert.Equal("six", Save.GetElement<string>("count"));
		}

		// Worlds of 4, 3 and 1 levels (Constants/levels): the flat number of the furthest open level.
		[Theory]
		[InlineData("", 1)]
		[InlineData("level.0.2.unlocked", 3)]
		[InlineData("level.0.3.unlocked", 4)]
		[InlineData("world.1.unlocked", 5)]
		[InlineData("world.1.unlocked level.1.2.unlocked", 7)]
		[InlineData("level.1.2.unlocked", 1)]       // the level of a locked world does not count
		[InlineData("world.2.unlocked", 8)]         // an open world's first level is open
		public void GetLastLevel_IsTheFurthestOpenLevel(string unlocked, int expected)
		{
			// Each space-separated key is set to true. The empty case sets nothing and gives level
			// 1. For "world.1.unlocked level.1.2.unlocked", world 0's 4 levels plus level index 2
			// plus one gives 7.
			foreach (string key in unlocked.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				Save.SetElement<bool>(key, true);
			}
			Assert.Equal(expected, Save.GetLastLevel());
		}
	}
}
