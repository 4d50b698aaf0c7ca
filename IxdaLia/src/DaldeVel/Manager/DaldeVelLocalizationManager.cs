using UnityEngine;

namespace DaldeVel.Manager
{
    /// <summary>
    /// Lazy singleton over NGUI's Localization, the table every localized text reads.
    /// </summary>
    public class DaldeVelLocalizationManager
    {
        private static DaldeVelLocalizationManager singleton;

        public static DaldeVelLocalizationManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new DaldeVelLocalizationManager();
                }
                return singleton;
            }
        }

        /// <summary>
        /// True when the current language has a text for the key.
        /// </summary>
        public bool Contains(string key)
        {
            Localization localization = Localization.instance;
            return localization != null && localization.Exists(key);
        }

        /// <summary>
        /// Goes back to the language the player chose (NGUI keeps it in PlayerPrefs under
        /// "Language"), else to the starting language.
        /// </summary>
        public void LoadDefaultLanguage()
        {
            Localization localization = Localization.instance;
            if (localization != null)
            {
                localization.currentLanguage = PlayerPrefs.GetString("Language", localization.startingLanguage);
            }
        }
    }
}
