/*
 * Holds the data for one store entry, plus a small holder for sale display text. Most properties
 * are plain fields, but ownership, level, amount, equipped and unlock state are read from the
 * DaldeVelLoadSaveManager singleton under keys built from group and id. Many of those getters
 * write a default value the first time a key is missing, so reading them can change save data. The
 * type string ("equippable", "durable", "consumable", "upgradable", "mission") selects how each
 * state is read. The unlock state is built up in steps: StoreID depends on IsUnlocked, which uses
 * CurrentRequiredLevel, UnlockKey and HasItem, and those in turn use CurrentLevel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using DaldeVel.JSONParser;
using DaldeVel.Manager;
using BH02.Mission;

namespace DaldeVel.Manager.Data{
/// <summary>
/// DaldeVel sale for store item.
/// </summary>
	public class DaldeVelStoreItemSale {
		/// <summary>
		/// The only data a sale carries is its display text.
		/// </summary>
		private string displayText;

		/*================================================*/
		/* Class constructor                              */
		/*                                                */
		/* Summary:                                       */
		/* Initializes the DaldeVelStoreItemSale object.     */
		/*================================================*/
		public DaldeVelStoreItemSale() {
	
		}

		/*================================================*/
		/* Accesors (set/get)                             */
		/*                                                */
		/* Summary:                                       */
		/* [DisplayText] - Accesors for elements above.   */
		/*================================================*/
		public string DisplayText {
			get { return displayText; }
			set { displayText = value; }
		}
	}

/// <summary>
/// DaldeVel store item.
/// </summary>
	public class DaldeVelStoreItem {
		//Data
		private string id;
		private string indexID;
		private string group;
		private string storeID;
		private string name;
		private string description;
		private string currency;
		private string type;
		private bool hideAmmount;
		private bool resourceAsset;
		private int maxLevel;

		/// <summary>
		/// Both arrays are indexed by CurrentLevel, so for an upgradable item entry n belongs to
		/// stored level n.
		/// </summary>
		private int[] requiredLevel;
		private string[] unlockIDs;
		
		//Store info
		private float price;
		private int ammount;
		private string displayPrice;
		private string displayName;
		private string displayDescription;
		private string imagePricePath;
		private string imagePath;
		private float  imageScale;

        /// <summary>
        /// Player-level thresholds read by CurrentTier. When this is null, HasTier is false.
        /// </summary>
        private int[] tiers;

		private bool onetime;
		private string onetimeID;

		private bool isConsumableIAP;

		//Period and Sale
		private DaldeVelStoreItemPeriod period;
		private DaldeVelStoreItemSale   sale;

		//Static
		private static Dictionary<string, int> dp;

		/*================================================*/
		/* Class constructor                              */
		/*                                                */
		/* Summary:                                       */
		/* Initializes the DaldeVelStoreItem object.         */
		/*================================================*/
		public DaldeVelStoreItem() {
			
		}

		//Accesors (get/set)
		public string Id {
			get { return id; }
			set { id = value; }
		}

	    public string Group {
	        get { return group; }
            set { group = value; }
		}

		public string StoreID {
			get {
				//Returns the store ID previously set OR a unlockID
				//based on the current level.
				return storeID == null && !IsUnlocked ? CurrentUnlockID : storeID;
			}
			set { storeID = value; }
		}

        public string IndexID
        {
            get { return indexID; }
            set { indexID = value; }
        }

		/// <summary>
		/// Gets the ID that will be use to persist in the data. This is
		/// the ID prefixed by the group name.
		/// </summary>
		/// <value>The persist I.</value>
		public string PersistID {
			get {
				string s = id;
				// With group "skins" and id "red" this gives "skins.red". An empty group gives
				// just the id.
				if (!Group.Equals(string.Empty)) {
					s = string.Format("{0}.{1}", group, id);
				}
				return s;
			}
		}

		/// <summary>
		/// Gets the persist equipped.
		/// </summary>
		/// <value>The persist equipped.</value>
		public string PersistEquipped {
			// Every item in a group shares this key, so the save data holds one equipped id per
			// group.
			get { return string.Format("{0}.equipped", group); }
		}

		/// <summary>
		/// Gets if the item is equipped.
		/// </summary>
		/// <value>If the item is equipped.</value>
		public bool IsEquipped {
			get {
				// Only equippable items can report true, and only when the id stored for the group
				// matches this item's Id.
				if (type.Equals("equippable") && DaldeVelLoadSaveManager.Singleton.Contains(PersistEquipped)) {
					return DaldeVelLoadSaveManager.Singleton.GetElement<string>(PersistEquipped).Equals(Id);
				}
				return false;
			}
		}

		public string Name {
			get { return name; }
			set { name = value; }
		}

		public string Description {
			get { return description; }
			set { description = value; }
		}

		public string Currency {
			get { return currency; }
			set { currency = value; }
		}

		public string Type {
			get { return type; }
			set { type = value; }
		}

		public int[] RequiredLevel {
			get { return requiredLevel; }
			set { requiredLevel = value; }
		}

		/// <summary>
		/// Gets the required level for the active Level.
		/// </summary>
		/// <value>The required level for the current.</value>
		public int CurrentRequiredLevel {
			get { 
				int index = CurrentLevel;
				// A level outside the array falls back to the first entry. For example, level 3
				// with a three-entry array uses RequiredLevel[0].
				if (CurrentLevel < 0 || CurrentLevel >= RequiredLevel.Length) {
					index = 0;
				}
				return RequiredLevel[index];
			}
		}

		public string[] UnlockIDs {
			get { return unlockIDs; }
			set { unlockIDs = value; }
		}

		/// <summary>
		/// Gets the unlock ID of the active level.
		/// </summary>
		/// <value>The current unlock I.</value>
		public string CurrentUnlockID {
			get {
				string id = string.Empty;
				int level = CurrentLevel;
				// If the level has no matching entry, the result is the empty string.
				if (level >= 0 && level < UnlockIDs.Length) {
					id = UnlockIDs[level];
				}
				return id;
			}
		}

		public bool HasUnlock {
			// True only while the item is locked and there is an unlock ID at or beyond the
			// current level's index.
			get { return !IsUnlocked && UnlockIDs.Length > CurrentLevel; }
		}

		public bool HideAmmount {
			get { return hideAmmount; }
			set { hideAmmount = value; }
		}

		public bool ResourceAsset {
			get { return resourceAsset; }
			set { resourceAsset = value; }
		}

		public int CurrentAmmount {
			get { 
				//Only consumables keep their ammount
				if (type.Equals("consumable")) {
					if (!DaldeVelLoadSaveManager.Singleton.Contains(PersistID)) {
						DaldeVelLoadSaveManager.Singleton.SetElement(PersistID, 0);
					}
					return DaldeVelLoadSaveManager.Singleton.GetElement<int>(PersistID);
				}
				return -1;
			}
		}

		public int MaxLevel {
			get { return maxLevel; }
			set { maxLevel = value; }
		}

		public string DisplayName {
			get { return displayName; }
			set { displayName = value; }
		}

		public string DisplayAmmount {
			get { return CurrentAmmount.ToString(); }
		}

		public string ImagePath {
			get { return imagePath; }
			set { imagePath = value; }
		}

		public float ImageScale {
			get { return imageScale; }
			set { imageScale = value; }
		}

		public float Price {
			get { return price; }
			set { price = value; }
		}

		public int Ammount {
			get { return ammount; }
			set { ammount = value; }
		}

		public string DisplayPrice {
			get { return displayPrice; }
			set { displayPrice = value; }
		}

		public string DisplayDescription {
			get { return displayDescription; }
			set { displayDescription = value; }
		}

		public string ImagePricePath {
			get { return imagePricePath; }
			set { imagePricePath = value; }
		}

        public bool HasTier {
            get { return tiers != null; }
        }

        public int[] Tiers {
            get { return tiers; }
            set { tiers = value; }
        }

        public int CurrentTier {
            get {
                // The loop never breaks, so the last index whose threshold the player meets wins.
                // With tiers {1, 5, 10} and player level 7 the result is 1. Below every threshold
                // it stays -1.
                int index = -1;
                int playerLevel = DaldeVelLoadSaveManager.Singleton.GetRPGLevel();
                if (tiers != null) {
                    for (int i = 0; i < tiers.Length; i++) {
                        if (playerLevel >= tiers[i]) {
                            index = i;
                        }
                    }
                }
                return index;
            }
        }

		public bool OneTime {
			get { return onetime; }
			set { onetime = value; }
		}

		public string OnetimeID {
			get { return onetimeID; }
			set { onetimeID = value; }
		}

		public bool IsConsumableIAP {
			get { return isConsumableIAP; }
			set { isConsumableIAP = value; }
		}

		/// <summary>
		/// Gets if the item has already been
		/// bought.
		/// </summary>
		/// <value>The if the item has already beeen bought.</value>
		public bool HasItem {
			get { 
				bool hasItem = false;
				// equippable and durable read a stored bool that defaults to false. consumable
				// only seeds its count and is never owned. upgradable counts as owned when the
				// stored level equals maxLevel, for example 3 of 3. Any other type returns false.
				switch (type) {
					case "equippable": {
						if (!DaldeVelLoadSaveManager.Singleton.Contains(PersistID)) {
							DaldeVelLoadSaveManager.Singleton.SetElement(PersistID, false);
						}
						hasItem = DaldeVelLoadSaveManager.Singleton.GetElement<bool>(PersistID);
						break;
					}
					case "durable": {
						if (!DaldeVelLoadSaveManager.Singleton.Contains(PersistID)) {
							DaldeVelLoadSaveManager.Singleton.SetElement(PersistID, false);
						}
						hasItem = DaldeVelLoadSaveManager.Singleton.GetElement<bool>(PersistID);
						break;
					}
					case "consumable": {
						if (!DaldeVelLoadSaveManager.Singleton.Contains(PersistID)) {
							DaldeVelLoadSaveManager.Singleton.SetElement(PersistID, 0);
						}
						hasItem = false;
						break;
					}
					case "upgradable": {
						if (!DaldeVelLoadSaveManager.Singleton.Contains(PersistID)) {
							DaldeVelLoadSaveManager.Singleton.SetElement(PersistID, 0);
						}
						int count = DaldeVelLoadSaveManager.Singleton.GetElement<int>(PersistID);
						hasItem = count == maxLevel;
						break;
					}
					case "mission": {
	                    // Id is read as a 1-based mission number: "1" selects CurrentMissions[0].
	                    int id = int.Parse( Id , CultureInfo.InvariantCulture);
	                    return MissionSystem.Singleton.CurrentMissions[id - 1].IsComplete;
					}
				}
				return hasItem;
			}
		}

		/// <summary>
		/// Gets the current level.
		/// </summary>
		/// <value>The current level.</value>
		public int CurrentLevel {
			get { 
				// This is the same PersistID integer that HasItem compares with maxLevel for
				// upgradable items. Items of any other type are always level 0.
				if (type.Equals("upgradable")) {
					if (!DaldeVelLoadSaveManager.Singleton.Contains(PersistID)) {
						DaldeVelLoadSaveManager.Singleton.SetElement(PersistID, 0);
					}
					return DaldeVelLoadSaveManager.Singleton.GetElement<int>(PersistID);
				}
				return 0;
			}
		}

		public DaldeVelStoreItemPeriod Period {
			get { return period; }
			set { period = value; }
		}

		public DaldeVelStoreItemSale Sale {
			get { return sale; }
			set { sale = value; }
		}

		public string UnlockKey {
			get {
				// For example "unlock.elements.skins.red". An upgradable item at level 2 gets
				// "unlock.elements.skins.red.2", so each level is unlocked separately.
				string key = string.Format("unlock.elements.{0}", PersistID);
				if (Type == "upgradable") {
					key = string.Format("{0}.{1}", key, CurrentLevel);
				}
				return key;
			}
		}

		public bool IsUnlocked {
			get { 
				// Any one of three things unlocks the item: the player's RPG level meets the
				// requirement, a stored unlock flag is true, or the item is already owned. The
				// checks short-circuit in that order, so the later ones can skip their save-data
				// seeding.
				return DaldeVelLoadSaveManager.Singleton.GetRPGLevel() >= CurrentRequiredLevel ||
						( DaldeVelLoadSaveManager.Singleton.Contains(UnlockKey) && DaldeVelLoadSaveManager.Singleton.GetElement<bool>(UnlockKey) ) || 
						HasItem;
			}
			set {
				// Writes only the flag for the current UnlockKey. For an upgradable item that flag
				// covers only its present level.
				DaldeVelLoadSaveManager.Singleton.SetElement(UnlockKey, value);
			}
		}
	}
}
