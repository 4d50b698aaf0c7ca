/*
 * Lazily created singleton over the Android Flurry plugin. Initialize stores the API key and opens
 * a session. Every session or event call made before that, or after a null or empty key, returns
 * without reaching the plugin.
 */
using System.Collections.Generic;
using UnityEngine;
namespace DaldeVel {
    public class BHFlurry {
        //////////////////////////////////////////////////////////////////////
        // MARK: VARIABLES
        //////////////////////////////////////////////////////////////////////
        private static BHFlurry singleton;
        private string apiKey;

        public BHFlurry() { }


        public static BHFlurry Singleton {
            get {
                if (singleton == null) {
                    singleton = new BHFlurry();
                }
                return singleton;
            }
        }

        public void Initialize(string apiKey) {
            // Set API key
            this.apiKey = apiKey;
            // Start session
            StartSession();
        }

        public void StartSession() {
            if (string.IsNullOrEmpty(apiKey)) {
                return;
            }
            FlurryAndroid.startSession(apiKey, false, false);
        }

        public void EndSession() {
            if (string.IsNullOrEmpty(apiKey)) {
                return;
            }
            FlurryAndroid.endSession();
        }

        public void LogEvent(string log, bool isTimed = false, Dictionary<string, string> parameters = null) {
            if (string.IsNullOrEmpty(apiKey)) {
                return;
            }
            // A null map selects the plugin overload without parameters; otherwise the map is sent
            // together with the timed flag.
            if (parameters == null) {
                FlurryAndroid.logEvent(log, isTimed);
            } else {
                FlurryAndroid.logEvent(log, parameters, isTimed);
            }
        }

        public void EndEvent(string log) {
            if (string.IsNullOrEmpty(apiKey)) {
                return;
            }
            // Pairs with LogEvent calls made with isTimed set to true; without a key it does
            // nothing, like the other calls.
            FlurryAndroid.endTimedEvent(log);
        }


    }
}
