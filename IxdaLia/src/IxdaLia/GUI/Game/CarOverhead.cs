/*
 * Keeps a UI anchor positioned over the player's car and spawns floating score popups as its
 * children. Awake caches the parent UIRoot and the current camera and car. LateUpdate converts the
 * car's offset from the camera into UI units each frame, and the two Add methods create a
 * ScoreOverhead from the prefab and set it up.
 */
using IxdaLia.Game.Camera;
using IxdaLia.Game.Car;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class CarOverhead : MonoBehaviour
    {
        public ScoreOverhead scorePrefab;
        public Vector2 offset;

        private UIRoot root;
        private CameraBehaviour cam;
        private CarBehaviour car;

        void Awake()
        {
            root = NGUITools.FindInParents<UIRoot>(gameObject);

            cam = CameraBehaviour.Current;
            car = CarBehaviour.Current;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the car and camera have already moved this frame
        /// when the anchor is placed.
        /// </summary>
        void LateUpdate()
        {
            Vector2 pos = car.transform.position - cam.transform.position;
            // Converts world units to UI units. Example: camera bounds height 10 and activeHeight
            // 720 give a factor of 72, so a car 2 units right of the camera lands 144 units right.
            pos *= root.activeHeight / cam.CurrentBounds.height;
            pos += offset;
            transform.localPosition = pos;
        }

        public void AddScore(int score, string spriteName)
        {
            var child = transform.AddChild<ScoreOverhead>(scorePrefab);
            child.Setup(score, false, spriteName);
        }

        /// <summary>
        /// Same as AddScore, but the popup is set up as a bonus, which gives it a different colour
        /// and a delayed start.
        /// </summary>
        public void AddBonusScore(int bonus, string spriteName)
        {
            var child = transform.AddChild<ScoreOverhead>(scorePrefab);
            child.Setup(bonus, true, spriteName);
        }
    }
}
