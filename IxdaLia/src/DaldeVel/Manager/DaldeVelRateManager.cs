/*
 * Decides when to ask the player for a store review, and records that they rated.
 * ShouldShowRatePopup reads a call counter, the time of the last prompt and the version stored at
 * the last rating from saved data, and rewrites the counter on every call. ShowRateDialog wraps
 * that check in a localized popup whose OK button calls Rate. Rate opens the review link and saves
 * the current version. Both ShouldShowRatePopup and RateAvailable compare against that saved
 * version, so no prompt appears again until the configured version string changes.
 */
using System;

namespace DaldeVel.Manager
{
    public class DaldeVelRateManager
    {
        public static string ReviewLink
        {
            get
            {
                // Read from the "plugins" constants on each access, so it follows whatever those
                // constants hold at call time.
                return DaldeVelConstantsManager.Singleton.GetElement<string>("plugins", "Rate.link");
            }
        }

        /// <summary>
        /// Not a pure query: every call that gets past the version test either resets or raises the
        /// saved counter, so checking it also changes when the next prompt comes.
        /// </summary>
        public static bool ShouldShowRatePopup ()
        {
            int showCount = 0;
            if (DaldeVelLoadSaveManager.Singleton.Contains("rate.showCount"))
            {
                showCount = DaldeVelLoadSaveManager.Singleton.GetElement<int>("rate.showCount");
            }

            // MinValue makes the half-hour test below pass on the first eligible call, since no
            // prompt has been shown yet.
            DateTime lastReview = DateTime.MinValue;
            if (DaldeVelLoadSaveManager.Singleton.Contains("rate.lastReview"))
            {
                lastReview = DaldeVelLoadSaveManager.Singleton.GetElement<DateTime>("rate.lastReview");
            }

            string appversion = string.Empty;
            if (DaldeVelLoadSaveManager.Singleton.Contains("rate.lastVersion"))
            {
                // The version Rate stored when the player last rated.
                appversion = DaldeVelLoadSaveManager.Singleton.GetElement<string>("rate.lastVersion");
            }

            string currentAppVersion = DaldeVelConstantsManager.Singleton.GetElement<string>("plugins", "General.version");

            // A rating stored for this exact version blocks the prompt and leaves the counter
            // untouched.
            if (currentAppVersion.Equals(appversion))
                return false;

            // The count rises on every call that returns false, so the seventh call can prompt at
            // the earliest.
            if (showCount > 5)
            {
                TimeSpan timeSpan = DateTime.Now - lastReview;
                // At least thirty minutes must have passed since the last prompt. With the counter
                // at 6 and the last prompt twenty minutes ago, the call falls through, saves 7 and
                // returns false.
                if (timeSpan.TotalHours > 0.5)
                {
                    DaldeVelLoadSaveManager.Singleton.SetElement<DateTime>("rate.showCount", DateTime.Now);
                    showCount = 0;
                    // Back to zero, so the counting toward the next prompt starts over.
                    DaldeVelLoadSaveManager.Singleton.SetElement<int>("rate.showCount", showCount);

                    lastReview = DateTime.Now;
                    DaldeVelLoadSaveManager.Singleton.SetElement<DateTime>("rate.lastReview", lastReview);
                    return true;
                }
            }
            showCount += 1;
            DaldeVelLoadSaveManager.Singleton.SetElement<int>("rate.showCount", showCount);

            return false;
        }

        public static void ShowRateDialog()
        {
            if (ShouldShowRatePopup())
            {
                // Declining does nothing, so the popup comes back once the counter and half-hour
                // rules are met again.
                ClickDelegate onclickCancel = (go) =>
                {

                };

                ClickDelegate onclickOk = (go) =>
                {
                    Rate();
                };

                DaldeVelPopupManager.Singleton.ShowAlertPopup( "popup.rate.title".Localize(), "popup.rate.message".Localize(), "popup.rate.notnow".Localize(),
                onclickCancel, "popup.rate.ok".Localize(), onclickOk, () => { });
            }
        }

        /// <summary>
        /// Same version test as ShouldShowRatePopup, but it touches neither the counter nor the
        /// time; true until Rate has run for the current version.
        /// </summary>
        public static bool RateAvailable ()
        {
            string appVersion = string.Empty;
            if (DaldeVelLoadSaveManager.Singleton.Contains("rate.lastVersion"))
            {
                appVersion = DaldeVelLoadSaveManager.Singleton.GetElement<string>("rate.lastVersion");
            }

            string currentVersion = DaldeVelConstantsManager.Singleton.GetElement<string>("plugins", "General.version");

            return (!currentVersion.Equals(appVersion));
        }

        public static void Rate ()
        {
            string currentVersion = DaldeVelConstantsManager.Singleton.GetElement<string>("plugins", "General.version");
            UnityEngine.Application.OpenURL(DaldeVelRateManager.ReviewLink);
            // Saving the current version is what stops both the popup and RateAvailable for this
            // version.
            DaldeVelLoadSaveManager.Singleton.SetElement<string>("rate.lastVersion", currentVersion);
        }
    }
}
