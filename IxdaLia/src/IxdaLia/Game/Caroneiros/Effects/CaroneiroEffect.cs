/*
 * Base class for timed hiker effects. Start caches the car and calls Begin, and LateUpdate counts
 * effectTime down. At zero it calls StopEffect, which runs End, clears the scene's current effect,
 * tells the car the hiker left and destroys the effect object. Subclasses override only Begin and
 * End.
 */
using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Caroneiros.Effects
{
    public abstract class CaroneiroEffect : MonoBehaviour
    {
        public float effectTime;

        protected CarBehaviour car
        { get; private set; }

        public void Start()
        {
            car = CarBehaviour.Current;
            Begin();
        }

        public void LateUpdate()
        {
            effectTime -= Time.deltaTime;
            if(effectTime <= 0)
            {
                StopEffect();
            }
        }

        public void StopEffect()
        {
            this.End();
            GameSceneManager.Current.CurrentEffect = null;
            car.OnCaroneiroExit();
            Destroy(gameObject);
        }

        public virtual void Begin() {}
        public virtual void End() {}
    }
}
