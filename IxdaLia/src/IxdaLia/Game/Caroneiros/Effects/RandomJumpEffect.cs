/*
 * At random intervals between minCooldown and maxCooldown, applies a vertical impulse of random
 * strength and direction to the car. The timer runs in physics steps.
 */
using UnityEngine;
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Caroneiros.Effects
{
    public class RandomJumpEffect : CaroneiroEffect
    {
        public float minCooldown;
        public float maxCooldown;
        public float jumpPower;
        float deltaTime;

        public override void Begin()
        {
            deltaTime = Random.Range(minCooldown, maxCooldown);
        }

        void FixedUpdate()
        {
            deltaTime -= Time.fixedDeltaTime;
            if(deltaTime <= 0)
            {
                deltaTime = Random.Range(minCooldown, maxCooldown);
                // The factor ranges from -1 to 1, so a jump can also push the car down. For
                // example, a factor of -0.5 with jumpPower 10 gives a downward impulse of 5.
                car.rigidbody.AddForce(Random.Range(-1f, 1f) * jumpPower * Vector3.up, ForceMode.Impulse);
            }
        }
    }
}
