/*
 * Runs startup once, on the first Awake of any instance: 60 fps, no screen sleep, singleton setup,
 * the splash movie, then the first scene.
 */
using UnityEngine;

namespace IxdaLia {
    public class ApplicationInitialization : MonoBehaviour {

        /// <summary>
        /// Static, so it keeps its value across scene loads and later instances skip the whole
        /// block.
        /// </summary>
        static bool initialized;

        public string firstScene;
        public string splashMovie;

        void Awake() {
            if (!initialized) {
                initialized = true;

                Application.targetFrameRate = 60;
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                RALTEDEX.Singleton.Initialize();

                Handheld.PlayFullScreenMovie(splashMovie, Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);

                Application.LoadLevel(firstScene);
            }
        }
    }
}
