/*
 * Shows a marker that follows the car horizontally. The marker is visible only while the car is
 * above the camera's view, and it shrinks toward minScale as the car climbs.
 */
using UnityEngine;

namespace IxdaLia.GUI.Game {
    using Camera = IxdaLia.Game.Camera.CameraBehaviour;
    using Car = IxdaLia.Game.Car.CarBehaviour;

    public class CarIndicatorBehaviour : MonoBehaviour {
        public UISprite background;
        public UISprite indicator;
        public float maxHeight;
        public float minScale;

        private UIRoot root;
        private Camera cam;
        private Car car;

        private Vector2 indicatorScale;

        public bool HasLeftScreen { get; private set; }

        void Awake() {
            root = NGUITools.FindInParents<UIRoot>(gameObject);
            cam = Camera.Current;
            car = Car.Current;
            HasLeftScreen = false;

            indicatorScale = indicator.transform.localScale;
        }

        void LateUpdate() {
            Vector2 pos = car.transform.position;
            
            // Atualiza X.
            float diff = pos.x - cam.transform.position.x;
            // Converts the world offset to UI units by active height over visible height; e.g. 2
            // units off center, 768 active height and a 10-unit view give 153.6.
            diff *= root.activeHeight / cam.CurrentBounds.height;

            var lp = transform.localPosition;
            lp.x = diff;
            transform.localPosition = lp;

            // Atualiza visibilidade.
            float yDiff = pos.y - cam.CurrentBounds.yMax;
            // The car counts as off screen only when its pivot is strictly above the top edge of
            // the view.
            bool visible = yDiff > 0;

            background.enabled = visible;
            indicator.enabled = visible;

            // Atualiza altura.
            if(visible) {
                // Never cleared here, so it records that the car has left the view at least once.
                HasLeftScreen = true;

                // The fraction is 0 at the top edge and reaches 1 at maxHeight above it; e.g.
                // yDiff 3 with maxHeight 6 shrinks the marker halfway to minScale.
                float f = Mathf.InverseLerp(0, maxHeight, yDiff);
                f = Mathf.Clamp01(f);

                indicator.transform.localScale = Vector2.Lerp(indicatorScale, indicatorScale * minScale, f);
                indicator.transform.localRotation = car.rigidbody.rotation;
            }
        }
    }
}
