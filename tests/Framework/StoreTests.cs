/*
 * Covers DaldeVelStoreManager and the DaldeVelStoreItem values it builds from the item constants.
 * It checks availability against the item's currency and period. StartTransaction pays or opens a
 * page and then calls back, and FinishTransaction grants the item into save keys according to its
 * type. An item's level, price, name and unlock state follow the save data when read, so tests set
 * keys before or after fetching an item to see the change.
 */
using BH02.Mission;
using DaldeVel.Manager;
using DaldeVel.Manager.Data;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class StoreTests : FrameworkTestBase
	{
		/// <summary>
		/// Shorthand for the store singleton.
		/// </summary>
		static DaldeVelStoreManager Store { get { return DaldeVelStoreManager.Singleton; } }
		static DaldeVelLoadSaveManager Save { get { return DaldeVelLoadSaveManager.Singleton; } }

		/// <summary>
		/// Looks the item up by id in the local item data.
		/// </summary>
		static DaldeVelStoreItem Item(string id)
		{
			return Store.GetItemLocalData(id);
		}

		// Job 12: buying with gold and bucks, granting and equipping, from Constants/item.
		[Fact]
		public void Store_BuysGrantsAndEquipsItems()
		{
			Save.SetGold(300);
			Save.SetBucks(10);

			DaldeVelStoreItem cap = Item("hat_cap");
			Assert.Equal("Cap", cap.DisplayName);
			// The price shows as plain text, and the icon path names the currency.
			Assert.Equal("100", cap.DisplayPrice);
			Assert.Equal("Currency/gold", cap.ImagePricePath);
			Assert.True(Store.CheckAvaibleItem("hat_cap"));
			Assert.True(Store.IsAvaible(cap));

			bool paid = false;
			// A gold purchase takes the price inside StartTransaction and calls success at once:
			// 300 - 100 = 200. FinishTransaction then grants and equips the item.
			Store.StartTransaction(cap, () => paid = true, message => Assert.Fail(message));
			Assert.True(paid);
			Assert.Equal(200, Save.GetGold());
			Store.FinishTransaction(cap);
			Assert.True(cap.HasItem);
			Assert.True(cap.IsEquipped);

			DaldeVelStoreItem crown = Item("hat_crown");
			Assert.True(Store.IsAvaible(crown));
			// hat_crown costs 5 bucks, so 10 - 5 = 5, and gold is not touched.
			Store.StartTransaction(crown, () => { }, message => Assert.Fail(message));
			Store.FinishTransaction(crown);
			Assert.Equal(5, Save.GetBucks());
			Assert.Equal(200, Save.GetGold());
			Assert.True(crown.IsEquipped);
			Assert.False(cap.IsEquipped);     // one equipped item a group

			// Unequipping leaves the group with nothing equipped, and EquipItem puts the cap back
			// on.
			Store.UnequipItem(crown);
			Assert.False(crown.IsEquipped);
			Store.EquipItem(cap);
			Assert.True(cap.IsEquipped);
		}

		[Theory]
		[InlineData("hat_cap", 99, 0, false)]      // not enough gold
		[InlineData("hat_cap", 100, 0, true)]
		[InlineData("hat_crown", 1000, 4, false)]  // bucks items need bucks
		[InlineData("hat_crown", 0, 5, true)]
		[InlineData("mission_2", 0, 3, false)]     // 2 bucks times the mission's 2 stars
		[InlineData("mission_2", 0, 4, true)]
		[InlineData("no_ads", 0, 0, true)]
		[InlineData("free_coins", 0, 0, true)]
		[InlineData("like_page", 0, 0, true)]
		[InlineData("rate_apple", 0, 0, true)]
		public void IsAvaible_ChecksTheBalanceOfTheItemsCurrency(string id, int gold, int bucks, bool expected)
		{
			// Gold items are checked against gold and bucks items against bucks. mission_2 costs 2
			// × 2 = 4 bucks. no_ads, free_coins, like_page and rate_apple pass with no money at
			// all.
			Save.SetGold(gold);
			Save.SetBucks(bucks);
			Assert.Equal(expected, Store.IsAvaible(Item(id)));
		}

		[Theory]
		[InlineData("hat_cap", false, true)]        // no period
		[InlineData("hat_pumpkin", false, false)]   // its period is over
		[InlineData("hat_pumpkin", true, true)]     // ... but it is shown to its owner
		[InlineData("horn", false, true)]           // a period with no end
		[InlineData("rate_google", false, true)]
		[InlineData("rate_apple", false, false)]    // never offered
		public void CheckAvaibleItem_FollowsPeriodsAndReviewCurrencies(string id, bool owned, bool expected)
		{
			if (owned)
			{
				// Ownership is the true value stored under the item's PersistID.
				Save.SetElement<bool>(Item(id).PersistID, true);
			}
			Assert.Equal(expected, Store.CheckAvaibleItem(id));
		}

		[Theory]
		[InlineData("hat_cap", 150, 0, 50, 0, true, null)]
		[InlineData("hat_crown", 0, 8, 0, 3, true, null)]
		[InlineData("like_page", 10, 0, 10, 0, true, "Application.OpenURL https://example.com/ixdalia/like")]
		[InlineData("rate_google", 10, 0, 10, 0, true, "Application.OpenURL https://example.com/store/ixdalia")]
		[InlineData("no_ads", 10, 0, 10, 0, false, null)]      // IAP stays unpaid: no answer
		[InlineData("free_coins", 10, 0, 10, 0, false, null)]  // offers are not a transaction
		public void Transaction_PaysWithTheItemsCurrency(string id, int gold, int bucks, int goldAfter, int bucksAfter, bool succeeds, string printed)
		{
			Save.SetGold(gold);
			Save.SetBucks(bucks);
			bool success = false;
			bool failed = false;

			// GetItem hands the item to StartTransaction, and no failure path may run in any case.
			// like_page and rate_google cost nothing, succeed and open their pages, so gold stays
			// at 10.
			Store.GetItem(id, item => Store.StartTransaction(item, () => success = true, message => failed = true), (item, message) => failed = true);

			Assert.Equal(succeeds, success);
			Assert.False(failed);
			Assert.Equal(goldAfter, Save.GetGold());
			Assert.Equal(bucksAfter, Save.GetBucks());
			if (printed != null)
			{
				Assert.Contains(printed, Output);
			}
		}

		[Theory]
		[InlineData("lives_pack", "lives.lives_pack", "3")]
		[InlineData("free_coins", "coins.free_coins", "50")]
		[InlineData("horn", "extras.horn", "True")]
		[InlineData("no_ads", "extras.no_ads", "True")]
		[InlineData("hat_cap", "hats.equipped", "hat_cap")]
		[InlineData("magnet_power", "powers.magnet_power", "1")]
		[InlineData("player_level", "rpg.level", "1")]
		[InlineData("mission_3", "mission.3.complete", "True")]
		public void FinishTransaction_GrantsEachItemType(string id, string key, string expected)
		{
			DaldeVelStoreItem item = Item(id);
			Store.FinishTransaction(item);

			// Each type writes its own key. Consumables add their amount, powers and player_level
			// raise a level, extras set a flag, hats record the equipped id, and missions mark
			// completion.
			Assert.Equal(expected, Save.GetElement<string>(key));
			if (item.Type == "consumable")
			{
				// A second grant of a consumable adds again, so lives_pack gives 3 + 3 = 6 through
				// CurrentAmmount.
				Store.FinishTransaction(item);
				Assert.Equal(2 * int.Parse(expected), item.CurrentAmmount);
			}
			if (item.Type == "mission")
			{
				// mission_3 completes entry 2 of the zero-based CurrentMissions list and flags the
				// mission system as changed.
				Assert.True(MissionSystem.Singleton.CurrentMissions[2].IsComplete);
				Assert.True(MissionSystem.Singleton.Changed);
				Assert.True(item.HasItem);
			}
		}

		// magnet_power: maxLevel 3, prices 100/250/500, required player levels 0/2/4, an unlock id a level.
		[Theory]
		[InlineData(0, 100, "Magnet", "Store/magnet_1", null, false)]
		[InlineData(1, 250, "Strong Magnet", "Store/magnet_2", "unlock_magnet_2", false)]
		[InlineData(2, 500, "Super Magnet", "Store/magnet_3", "unlock_magnet_3", false)]
		[InlineData(3, 500, "Super Magnet", "Store/magnet_3", null, true)]    // at the top: the last entry, owned
		public void Upgradable_ReadsItsCurrentLevel(int level, int price, string name, string image, string storeId, bool owned)
		{
			// The level is set before the item is fetched, because the item reads its current tier
			// from this key.
			Save.SetElement<int>("powers.magnet_power", level);
			DaldeVelStoreItem item = Item("magnet_power");

			Assert.Equal(price, item.Price);
			Assert.Equal(name, item.DisplayName);
			Assert.Equal(image, item.ImagePath);
			Assert.Equal(storeId, item.StoreID);
			Assert.Equal(storeId != null, item.HasUnlock);
			Assert.Equal(owned, item.HasItem);

			Store.FinishTransaction(item);
			// Granting raises the level by one but not past maxLevel 3, so an item already at 3
			// stays at 3.
			Assert.Equal(System.Math.Min(level + 1, 3), item.CurrentLevel);
		}

		[Fact]
		public void Unlock_OpensOnlyTheCurrentLevel()
		{
			Save.SetElement<int>("powers.magnet_power", 1);
			DaldeVelStoreItem magnet = Item("magnet_power");
			// Setting IsUnlocked unlocks only the current level, and StoreID reads null while it
			// is unlocked.
			magnet.IsUnlocked = true;
			Assert.True(magnet.IsUnlocked);
			Assert.Null(magnet.StoreID);

			Store.FinishTransaction(magnet);
			// After the upgrade to level 2, the new level starts locked again and shows its own
			// unlock id.
			Assert.False(magnet.IsUnlocked);
			Assert.Equal("unlock_magnet_3", magnet.StoreID);

			// hat_crown needs player level 3, or its unlock.
			DaldeVelStoreItem crown = Item("hat_crown");
			Assert.False(crown.IsUnlocked);
			Assert.Equal("unlock_hat_crown", crown.StoreID);
			Save.SetElement<int>("rpg.level", 3);
			// Reaching the required player level unlocks the same item object without a purchase,
			// and its StoreID clears.
			Assert.True(crown.IsUnlocked);
			Assert.Null(crown.StoreID);
		}

		// player_level: tiers from player level 0, 5 and 10, priced 10, 20 and 40 bucks.
		[Theory]
		[InlineData(0, 10, "Store/player_level/1")]
		[InlineData(4, 10, "Store/player_level/1")]
		[InlineData(5, 20, "Store/player_level/2")]
		[InlineData(12, 40, "Store/player_level/3")]
		public void Tiers_PriceByPlayerLevel(int playerLevel, int price, string image)
		{
			// The tier is the highest threshold not above the player level. Level 4 falls in the
			// first tier (10 bucks), 5 in the second (20) and 12 in the third (40).
			Save.SetElement<int>("rpg.level", playerLevel);
			DaldeVelStoreItem item = Item("player_level");

			Assert.Equal(price, item.Price);
			Assert.Equal(image, item.ImagePath);

			Store.FinishTransaction(item);
			// Granting player_level adds one player level to whatever level was set.
			Assert.Equal(playerLevel + 1, Save.GetRPGLevel());
		}
	}
}
