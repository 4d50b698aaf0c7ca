/*
 * While active, spawns a coin every cooldown seconds, placed coinDistance ahead of the car along
 * its velocity and then lifted above the terrain. Begin starts the timer at a full cooldown, so
 * the first coin appears after one cooldown.
 */
using UnityEngine;
using IxdaLia.Game.Car;
using IxdaLia.Game.Terrain;
using IxdaLia.Util;

namespace IxdaLia.Game.Caroneiros.Effects
{
    public class BonusCoinsEffect : CaroneiroEffect
    {
        public float cooldown;
        public float coinDistance;
        public CoinBehaviour prefab;
        float deltaTime;
		
        public override void Begin()
        {
            deltaTime = cooldown;
        }

        void Update()
        {
            deltaTime -= Time.deltaTime;
			if(deltaTime <= 0)
			{
				deltaTime = cooldown;
				if(prefab != null)
				{
				    Vector2 target = car.transform.position;
				    Vector2 vel = car.rigidbody.velocity;
				    // Atan2 followed by Cos and Sin gives a unit vector along the velocity. For
				    // example, velocity (3,4) gives (0.6,0.8), and with coinDistance 5 the coin
				    // lands 3 ahead and 4 up.
				    float angle = Mathf.Atan2(vel.y, vel.x);
				    Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                    target += dir * coinDistance;
                    CoinBehaviour coin = prefab.Instantiate(target);                    
                    coin.AdjustHeight();			        
                }
            }
        }
    }
}
