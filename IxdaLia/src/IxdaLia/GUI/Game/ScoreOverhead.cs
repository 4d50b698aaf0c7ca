/*
 * Floating score text that grows in, rises 200 units and then destroys itself. Setup chooses the
 * colour from the sign of the score and whether it is a bonus. The final scale grows with the
 * score's size, and bonus popups start a quarter of the duration late.
 */
using UnityEngine;

namespace IxdaLia.GUI.Game
{
    public class ScoreOverhead : MonoBehaviour
    {
        public UILabel label;
        public UISprite sprite;
        public float duration;

        public Color positiveColor;
        public Color negativeColor;
        public Color alternativeColor;

        public void Setup(int score, bool isBonus, string spriteName)
        {
            // Only positive scores use the positive or bonus colour. Zero and negative scores use
            // negativeColor.
            if (score > 0)
            {
                label.color = isBonus ? alternativeColor : positiveColor;
                label.text = score.ToString();
            }
            else
            {
                label.color = negativeColor;
                label.text = score.ToString();
            }


            // A null sprite name hides the icon.
            sprite.enabled = spriteName != null;
            sprite.spriteName = spriteName;


            // Scale grows only above 100. Example: 5000 gives log10 of about 3.7, minus
            // 1 is 2.7; any score up to 100 stays at 1. A score of 0 gives negative infinity, and
            // Max turns that into 1.
            float scaleMod = Mathf.Max(1, Mathf.Log10(Mathf.Abs(score)) - 1);

            // The scale-in takes the first quarter of the duration, and the rise takes the full
            // duration.
            TweenScale scaleTween = UITweener.Begin<TweenScale>(gameObject, duration * 0.25f);
            scaleTween.from = Vector3.zero;
            scaleTween.to = transform.localScale * scaleMod;
            scaleTween.delay = isBonus ? duration * 0.25f : 0;
            // Sampling at zero applies the start values at once, so a delayed bonus stays
            // invisible until its tween begins.
            scaleTween.Sample(0, false);

            TweenPosition moveTween = UITweener.Begin<TweenPosition>(gameObject, duration);
            moveTween.from = Vector3.zero;
            moveTween.to = new Vector3(0, 200);
            moveTween.delay = isBonus ? duration * 0.25f : 0;
            // The popup removes itself when the rise ends.
            moveTween.onFinished = (t) => { Destroy(gameObject); };
            moveTween.Sample(0, false);
        }
    }
}
