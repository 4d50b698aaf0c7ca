/*
 * Builds store items from the "item" constants table and carries out purchases. GetItemLocalData
 * turns one constants entry into a DaldeVelStoreItem, choosing names, images and prices by level
 * and tier. CheckAvaibleItem decides whether an item is listed, and IsAvaible whether it is
 * affordable. StartTransaction only charges or triggers the currency's action and reports through
 * success or fail; granting the item by its type happens in FinishTransaction. Gold and bucks
 * balances, ownership flags, counts, levels and equipped slots are all read and written through
 * DaldeVelLoadSaveManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DaldeVel.Manager.Data;

namespace DaldeVel.Manager
{
    public class DaldeVelStoreManager
    {
        private static DaldeVelStoreManager singleton;

        public static DaldeVelStoreManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new DaldeVelStoreManager();
                }
                return DaldeVelStoreManager.singleton;
            }
        }

        ~DaldeVelStoreManager()
        {
        }

        /// <summary>
        /// Apple review items are never listed; every other item depends on CheckItemPeriod.
        /// </summary>
        public bool CheckAvaibleItem(string id)
        {
            DaldeVelStoreItem item = this.GetItemLocalData(id);

            bool notReview = true;

            if (item.Currency.Equals("reviewapple"))
            {
                notReview = false;
            }

            bool availablePeriod = this.CheckItemPeriod(item);

            return notReview && availablePeriod;
        }

        /// <summary>
        /// For "iap" items, store info is filled in through BHIAP, and the same item is passed to
        /// whichever callback fires. Every other currency calls success at once.
        /// </summary>
        public void GetItem(string id, Action<DaldeVelStoreItem> success, Action<DaldeVelStoreItem, string> fail)
        {
            DaldeVelStoreItem item = this.GetItemLocalData(id);

            if (item.Currency.Equals("iap"))
            {
                BHIAP.Singleton.SetItemInfo(item, 
                    () => 
                    {
                        success(item);
                    }, 
                    (string message) =>
                    {
                        fail(item, message);
                    });
            }
            else
            {
                success(item);
            }
        }

        public bool IsAvaible (DaldeVelStoreItem item)
        {
            bool result = false;

            // Gold and bucks compare the saved balance with Price. The other listed kinds cost
            // nothing here and return true; a currency not listed returns false.
            switch (item.Currency)
            {
                case "gold":
                    result = DaldeVelLoadSaveManager.Singleton.GetGold() >= item.Price;
                    break;
                case "bucks":
                    result = DaldeVelLoadSaveManager.Singleton.GetBucks() >= item.Price;
                    break;
                case "iap":
                    result = true;
                    break;
                case "facebook":
                    result = true;
                    break;
                case "freeoffers":
                    result = true;
                    break;
                case "reviewgoogleplay":
                    result = true;
                    break;
                case "reviewapple":
                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The price is subtracted without checking the balance, which IsAvaible covers. A currency
        /// missing from this switch, "freeoffers" included, calls neither success nor fail.
        /// </summary>
        public void StartTransaction (DaldeVelStoreItem item, Action success, Action<string> fail)
        {
            switch (item.Currency)
            {
                case "gold":
                    DaldeVelLoadSaveManager.Singleton.SetGold((int)(DaldeVelLoadSaveManager.Singleton.GetGold() - item.Price));
                    success();
                    break;
                case "bucks":
                    DaldeVelLoadSaveManager.Singleton.SetBucks((int)(DaldeVelLoadSaveManager.Singleton.GetBucks() - item.Price));
                    success();
                    break;
                case "iap":
                    // Success and fail go straight to BHIAP, so they fire when the store purchase
                    // completes.
                    BHIAP.Singleton.BuyItem(item, success, fail);
                    break;
                case "facebook":
                    BHUtil.Singleton.LikeFacebook();
                    success();
                    break;
                case "reviewgoogleplay":
                    // Rate opens the review link and records the version, which also stops the
                    // rate popup for this version.
                    DaldeVelRateManager.Rate();
                    success();
                    break;
                case "reviewapple":
                    DaldeVelRateManager.Rate();
                    success();
                    break;
            }
        }

        /// <summary>
        /// Grants the item without touching currency; the item's type decides what is saved under
        /// PersistID. A type not listed saves nothing.
        /// </summary>
        public void FinishTransaction (DaldeVelStoreItem item)
        {
            int ammount = 0;
            switch (item.Type)
            {
                case "equippable":
                    // Marks the item as owned, then puts it in its slot.
                    DaldeVelLoadSaveManager.Singleton.SetElement<bool>(item.PersistID, true);
                    this.EquipItem(item);
                    break;
                case "durable":
                    DaldeVelLoadSaveManager.Singleton.SetElement<bool>(item.PersistID, true);
                    break;
                case "consumable":
                    // The count grows by Ammount: 3 held plus a pack of 5 saves 8.
                    ammount = DaldeVelLoadSaveManager.Singleton.GetElement<int>(item.PersistID);
                    ammount += item.Ammount;
                    DaldeVelLoadSaveManager.Singleton.SetElement<int>(item.PersistID, ammount);
                    break;
                case "upgradable":
                    int itemLevel = DaldeVelLoadSaveManager.Singleton.GetElement<int>(item.PersistID);
                    itemLevel++;
                    // Capped at MaxLevel, so an item already at level 3 of 3 stays at 3 after a
                    // purchase.
                    itemLevel = UnityEngine.Mathf.Min(itemLevel, item.MaxLevel);
                    DaldeVelLoadSaveManager.Singleton.SetElement<int>(item.PersistID, itemLevel);
                    break;
                case "level_upgradable":
                    // Ignores PersistID and raises the RPG level directly.
                    DaldeVelLoadSaveManager.Singleton.AddRPGLevel();
                    break;
                case "mission":
                    // The item's Id is a 1-based mission number; an Id that is not numeric throws
                    // here.
                    int missionID = int.Parse(item.Id, System.Globalization.CultureInfo.InvariantCulture);
              
                    BH02.Mission.MissionSystem.Singleton.CurrentMissions[missionID - 1].IsComplete = true;
                    BH02.Mission.MissionSystem.Singleton.Changed = true;
                    BH02.Mission.MissionSystem.Singleton.SaveStatus();
                    break;
            }
        }

        /// <summary>
        /// Only equippable items have a slot. The PersistEquipped key stores the equipped item's
        /// Id, so equipping replaces whatever the slot held.
        /// </summary>
        public void EquipItem (DaldeVelStoreItem item)
        {
            switch (item.Type)
            {
                case "equippable":
                    DaldeVelLoadSaveManager.Singleton.SetElement<string>(item.PersistEquipped, item.Id);
                    break;
            }
        }

        public void UnequipItem (DaldeVelStoreItem item)
        {
            switch (item.Type)
            {
                case "equippable":
                    // An empty string marks the slot as empty.
                    DaldeVelLoadSaveManager.Singleton.SetElement<string>(item.PersistEquipped, string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Builds a new item on every call from the constants entry keyed by id. The id, group,
        /// type and currency fields are read unconditionally; the rest only when present, with
        /// defaults otherwise.
        /// </summary>
        public DaldeVelStoreItem GetItemLocalData(string id)
        {
            Hashtable constantItem = DaldeVelConstantsManager.Singleton.GetElement<Hashtable>("item", id);

            DaldeVelStoreItem item = new DaldeVelStoreItem();
            item.IndexID = id;
            item.Id = constantItem.GetElement<string>("id");
            item.Group = constantItem.GetElement<string>("group");

            if (constantItem.ContainsElement("store_id"))
            {
                item.StoreID = constantItem.GetElement<string>("store_id");
            }

            item.Type = constantItem.GetElement<string>("type");
            item.Currency = constantItem.GetElement<string>("currency");

            if (constantItem.ContainsKey("ammount"))
            {
                item.Ammount = constantItem.GetElement<int>("ammount");
            }
            if (constantItem.ContainsKey("resourceAsset"))
            {
                item.ResourceAsset = constantItem.GetElement<bool>("resourceAsset");
            }
            if (constantItem.ContainsKey("hide_ammount"))
            {
                item.HideAmmount = constantItem.GetElement<bool>("hide_ammount");
            }

            item.MaxLevel = 1;
            if (constantItem.ContainsElement("maxLevel"))
            {
                item.MaxLevel = constantItem.GetElement<int>("maxLevel");
            }

            item.RequiredLevel = new int[] { -1 };
            if (constantItem.ContainsElement("level"))
            {
                // Lists are read element by element with the index keys "0", "1" and so on.
                ArrayList requiredLevel = constantItem.GetElement<ArrayList>("level");
                item.RequiredLevel = new int[requiredLevel.Count];
                for (int i = 0; i < requiredLevel.Count; i++)
                {
                    item.RequiredLevel[i] = requiredLevel.GetElement<int>(i.ToString());
                }
            }

            item.ImageScale = 1.0f;
            if (constantItem.ContainsElement("scale"))
            {
                item.ImageScale = constantItem.GetElement<float>("scale");
            }

            if (constantItem.ContainsKey("tiers"))
            {
                ArrayList tiersItem = constantItem.GetElement<ArrayList>("tiers");
                item.Tiers = new int[tiersItem.Count];
                for (int i = 0; i < tiersItem.Count; i++)
                {
                    item.Tiers[i] = tiersItem.GetElement<int>(i.ToString());
                }
            }

            if (constantItem.ContainsKey("image"))
            {
                // Until the per-level block below runs, the image is the first entry of the
                // "image" list.
                item.ImagePath = constantItem.GetElement<string>("image.0");
            }

            if (constantItem.Contains("period"))
            {
                item.Period = new DaldeVelStoreItemPeriod(constantItem["period"].ToString());
            }

            if (constantItem.ContainsKey("one_time"))
            {
                item.OneTime = constantItem.GetElement<bool>("one_time");
                item.OnetimeID = constantItem.GetElement<string>("one_time_id");
            }

            if (constantItem.ContainsKey("consumable_iap"))
            {
                item.IsConsumableIAP = constantItem.GetElement<bool>("consumable_iap");
            }

            item.UnlockIDs = new string[] { };
            if (constantItem.ContainsKey("unlock_iap"))
            {
                ArrayList unlockIDs = constantItem.GetElement<ArrayList>("unlock_iap");
                List<string> ids = new List<string>();
                foreach (string unlockID in unlockIDs)
                {
                    ids.Add(unlockID);
                }
                item.UnlockIDs = ids.ToArray();
            }

            // The price icon path comes from the currency, for example "Currency/gold"; IAP items
            // get null instead.
            item.ImagePricePath = string.Format("Currency/{0}", item.Currency);

            if (item.Currency == "iap")
            {
                item.ImagePricePath = null;
            }

            // NAME AND TIERS
            if (constantItem.ContainsKey("name"))
            {
                // Clamped to the last defined entry: with MaxLevel 3 and CurrentLevel 5 the index
                // is 2, reading "name.2", "description.2", "image.2" and "price.2".
                int currentLevel = UnityEngine.Mathf.Min(item.MaxLevel - 1, item.CurrentLevel);
                item.Name = constantItem.GetElement<string>(string.Format("name.{0}", currentLevel));
                item.Description = constantItem.GetElement<string>(string.Format("description.{0}", currentLevel));
                item.ImagePath = constantItem.GetElement<string>(string.Format("image.{0}", currentLevel));
                item.Price = constantItem.GetElement<int>(string.Format("price.{0}", currentLevel));
            }

            if (item.HasTier)
            {
                // Tier folders are numbered from 1, so tier 0 appends "/1". The tier price then
                // replaces the level price.
                item.ImagePath = item.ImagePath + "/" + (item.CurrentTier + 1);
                item.Price = constantItem.GetElement<int>(string.Format("price.{0}", item.CurrentTier));
            }

            if (item.Name != null)
            {
                item.DisplayName = item.Name.Localize();
            }

            if (item.Description != null)
            {
                item.DisplayDescription = item.Description.Localize();
            }

            item.DisplayPrice = item.Price.ToString();

            if(!string.IsNullOrEmpty(item.Name))
            {
                item.DisplayName = item.Name.Localize();
            }

            if(!string.IsNullOrEmpty(item.Description))
            {
                item.DisplayDescription = item.Description.Localize();
            }

            item.DisplayPrice = item.Price.ToString();

            if (item.Type.Equals("mission"))
            {
                // Here "id" is read as an int, the same 1-based mission number that
                // FinishTransaction parses from Id.
                int index = constantItem.GetElement<int>("id");
                BH02.Mission.AbstractMission mission = BH02.Mission.MissionSystem.Singleton.CurrentMissions [index - 1];

                item.DisplayDescription = mission.Description;
                item.ImagePath = mission.TexturePath;
                // The price scales with the mission's stars: a price of 10 on a 3-star mission
                // shows 30.
                item.Price = item.Price * mission.Stars;
                item.DisplayPrice = item.Price.ToString();
            }

            return item;
        }

        /// <summary>
        /// An item with no period is always listed. An item whose period is inactive is still
        /// listed if the player already has it.
        /// </summary>
        private bool CheckItemPeriod (DaldeVelStoreItem item)
        {
            if (item.Period != null)
            {
                if (item.Period.Actived)
                {
                    return true;
                }
                else
                {
                    return item.HasItem;
                }
            }
            else
            {
                return true;
            }
        }
    }
}
