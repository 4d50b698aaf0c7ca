/*
 * Shows touch hints on the left and right while the car is moving. DIVE lights the right finger as
 * active when the terrain ahead calls for diving. SPIN shows both fingers while the car is rising
 * in the air. UpdateData sets the tutorial type and enables or disables the component.
 */
using IxdaLia.Game.Car;
using IxdaLia.Game.Terrain;
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class TouchTutorialPopup : MonoBehaviour
    {
        public UISprite fingerLeft;
        public UILabel textLeft;

        public UISprite fingerRight;
        public UILabel textRight;

        public string activeSprite;
        public string activeText;

        public string inactiveSprite;
        public string inactiveText;

        private CarBehaviour car;
        private TouchTutorialType currentType;

        void Awake()
        {
            car = CarBehaviour.Current;
            currentType = TouchTutorialType.NONE;
        }

        void Update()
        {
            // Without a tutorial type, or while the car is in any state other than moving, both
            // hints are hidden.
            if (currentType == TouchTutorialType.NONE || !(car.FSM.CurrentState is CarMovingState))
            {
                ChangeSprite(fingerLeft, textLeft, false);
                ChangeSprite(fingerRight, textRight, false);
                return;
            }

            switch (currentType)
            {
                case TouchTutorialType.DIVE:
                    // Predicts the car's x about five frames ahead. Example: velocity 10 and a
                    // delta of 0.02 put the prediction 1 unit ahead.
                    var predictedFrames = 5;
                    float predictedXPos = car.transform.position.x;
                    predictedXPos += car.rigidbody.velocity.x * predictedFrames * Time.deltaTime;

                    float predictedAngle = TerrainBehaviour.Current.GetAngle(predictedXPos);
                    // DeltaAngle(a, 0) is the shortest turn from a to zero. Example: an angle of
                    // 350 gives 10, which counts as diving, and 10 gives -10, which does not.
                    bool diveForward = Mathf.DeltaAngle(predictedAngle, 0) > 0;

                    ChangeSprite(fingerLeft, textLeft, false);
                    ChangeSprite(fingerRight, textRight, true, diveForward ? activeSprite : inactiveSprite,
                        diveForward ? activeText : inactiveText);
                    break;

                case TouchTutorialType.SPIN:
                    // Spin shows only when airborne, more than 2 units above the curve height and
                    // still moving up.
                    bool showSpin = !car.IsGrounded;
                    showSpin = showSpin && car.transform.position.y > (car.CurveHeight + 2);
                    showSpin = showSpin && car.rigidbody.velocity.y > 0;

                    ChangeSprite(fingerLeft, textLeft, showSpin, activeSprite, activeText);
                    ChangeSprite(fingerRight, textRight, showSpin, activeSprite, activeText);
                    break;
            }
        }

        public void UpdateData(TouchTutorialType type, bool enable)
        {
            this.enabled = type != TouchTutorialType.NONE && enable;
            currentType = this.enabled ? type : TouchTutorialType.NONE;

            // A direct call applies the new state at once. A disabled component gets no Update,
            // and it needs this call to hide its hints.
            Update();
        }

        private static void ChangeSprite(UISprite sprite, UILabel label, bool enabled)
        {
            ChangeSprite(sprite, label, enabled, null, null);
        }

        private static void ChangeSprite(UISprite sprite, UILabel label, bool enabled, string spriteName, string text)
        {
            sprite.enabled = enabled;
            label.enabled = enabled;

            // The sprite is renamed and resized only when the name changes, which avoids resizing
            // it every frame.
            if (sprite.spriteName != spriteName)
            {
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
            }

            label.text = text.Localize();
        }
    }
}
