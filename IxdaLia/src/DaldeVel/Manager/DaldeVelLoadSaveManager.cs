using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace DaldeVel.Manager
{
    /// <summary>
    /// Lazy singleton over PlayerPrefs. Ints are kept with SetInt; long, bool, string, double and
    /// DateTime as invariant text. Every set is saved at once.
    /// </summary>
    public class DaldeVelLoadSaveManager
    {
        private static DaldeVelLoadSaveManager singleton;

        public static DaldeVelLoadSaveManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new DaldeVelLoadSaveManager();
                }
                return singleton;
            }
        }

        public bool Contains(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Returns default(T) when the key is absent or its value cannot be read as T. A key kept as
        /// an int reads as any number, as text, or as a bool (not 0); a key kept as text is parsed.
        /// </summary>
        public T GetElement<T>(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return default(T);
            }

            Type type = typeof(T);
            int number;
            object value = TryGetInt(key, out number)
                ? FromInt(number, type)
                : FromText(PlayerPrefs.GetString(key, string.Empty), type);

            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// The old value is deleted first, so a key holds one kind of value at a time.
        /// </summary>
        public void SetElement<T>(string key, T value)
        {
            PlayerPrefs.DeleteKey(key);
            if (value is int)
            {
                PlayerPrefs.SetInt(key, (int)(object)value);
            }
            else
            {
                PlayerPrefs.SetString(key, ToText(value));
            }
            PlayerPrefs.Save();
        }

        public int GetGold()
        {
            return GetElement<int>("gold");
        }

        public void SetGold(int gold)
        {
            SetElement<int>("gold", gold);
        }

        public int GetBucks()
        {
            return GetElement<int>("bucks");
        }

        public void SetBucks(int bucks)
        {
            SetElement<int>("bucks", bucks);
        }

        public int GetRPGLevel()
        {
            return GetElement<int>("rpg.level");
        }

        public void AddRPGLevel()
        {
            SetElement<int>("rpg.level", GetRPGLevel() + 1);
        }

        public int GetStarsLevel(int worldId, int levelId)
        {
            return GetElement<int>(string.Format("level.{0}.{1}.stars", worldId, levelId));
        }

        public bool IsLevelUnlocked(int worldId, int levelId)
        {
            return GetElement<bool>(string.Format("level.{0}.{1}.unlocked", worldId, levelId));
        }

        public bool IsWorldUnlocked(int worldId)
        {
            return GetElement<bool>(string.Format("world.{0}.unlocked", worldId));
        }

        /// <summary>
        /// The furthest open level as a 1-based flat number over the worlds and levels of the
        /// "levels" constants (see DaldeVelSagaSocialFacade.ConvertWorldLevelToScore). The first
        /// world and the first level of an open world are always open, so the result is at least 1.
        /// </summary>
        public int GetLastLevel()
        {
            int lastLevel = 1;
            int flat = 0;
            ArrayList worlds = DaldeVelConstantsManager.Singleton.GetElement<ArrayList>("levels", "worlds");
            if (worlds == null)
            {
                return lastLevel;
            }

            for (int world = 0; world < worlds.Count; world++)
            {
                Hashtable worldData = worlds[world] as Hashtable;
                ArrayList levels = worldData != null ? worldData.GetElement<ArrayList>("levels") : null;
                int count = levels != null ? levels.Count : 0;
                bool worldOpen = world == 0 || IsWorldUnlocked(world);
                for (int level = 0; level < count; level++)
                {
                    flat++;
                    if (worldOpen && (level == 0 || IsLevelUnlocked(world, level)))
                    {
                        lastLevel = flat;
                    }
                }
            }
            return lastLevel;
        }

        /// <summary>
        /// PlayerPrefs answers the default it is given when the key holds no int, so a key answering
        /// both defaults holds no int.
        /// </summary>
        private static bool TryGetInt(string key, out int number)
        {
            number = PlayerPrefs.GetInt(key, int.MinValue);
            if (number != int.MinValue)
            {
                return true;
            }
            number = PlayerPrefs.GetInt(key, int.MaxValue);
            return number != int.MaxValue;
        }

        private static object FromInt(int number, Type type)
        {
            if (type == typeof(int))
            {
                return number;
            }
            if (type == typeof(bool))
            {
                return number != 0;
            }
            if (type == typeof(string))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            if (type == typeof(DateTime))
            {
                return null;
            }
            return FromText(number.ToString(CultureInfo.InvariantCulture), type);
        }

        private static object FromText(string text, Type type)
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(int))
            {
                int value;
                return int.TryParse(text, NumberStyles.Integer, culture, out value) ? (object)value : null;
            }
            if (type == typeof(long))
            {
                long value;
                return long.TryParse(text, NumberStyles.Integer, culture, out value) ? (object)value : null;
            }
            if (type == typeof(double))
            {
                double value;
                return double.TryParse(text, NumberStyles.Float, culture, out value) ? (object)value : null;
            }
            if (type == typeof(bool))
            {
                bool value;
                if (bool.TryParse(text, out value))
                {
                    return value;
                }
                return text == "1" ? (object)true : text == "0" ? (object)false : null;
            }
            if (type == typeof(DateTime))
            {
                DateTime value;
                return DateTime.TryParse(text, culture, DateTimeStyles.RoundtripKind, out value) ? (object)value : null;
            }
            return null;
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
