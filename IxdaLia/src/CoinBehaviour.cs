/*
 * A coin that is destroyed once it is more than a camera width behind the car. While a
 * MagnetEffect is the scene's current effect and the car is within its range, the coin moves
 * toward the car. When the car touches it, it spawns an optional particle, adds one coin and
 * destroys itself. Start caches the car and the camera width, and FixedUpdate relies on both.
 */
using IxdaLia.Game.Caroneiros.Effects;
using IxdaLia.Game.Car;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Particles;
using IxdaLia.Game.Terrain;
using UnityEngine;

public class CoinBehaviour : MonoBehaviour
{
    public ParticleBehaviour particlePrefab;
    CarBehaviour car;
    float camWidth;

    public void AdjustHeight()
    {
        Vector2 pos = transform.position;
        // This only raises the coin so it sits at least 0.5 above the terrain. With terrain at 2,
        // a coin at y 1.8 moves to 2.5, and a coin at y 3 stays put.
        float height = TerrainBehaviour.Current.GetHeight(pos.x) + 0.5f;
        if(pos.y < height)
        {
            transform.position = new Vector2(pos.x, height);
        }
    }

    void Start()
    {
        car = CarBehaviour.Current;
        camWidth = CameraBehaviour.Current.MaxBounds.width;
    }

    void FixedUpdate()
    {
        Vector2 pos = transform.position;
        Vector2 cpos = car.transform.position;
        Vector2 diff = cpos - pos;
        if(diff.x > camWidth)
        {
            Destroy(gameObject);
        }
        else if(GameSceneManager.Current.CurrentEffect as MagnetEffect != null)
        {
            MagnetEffect me = (MagnetEffect) GameSceneManager.Current.CurrentEffect;
            if(diff.magnitude < me.range)
            {
                // MoveTowards advances at most coinSpeed × fixedDeltaTime per physics step and
                // never overshoots the car.
                transform.position = Vector2.MoveTowards(pos, cpos, Time.fixedDeltaTime * me.coinSpeed);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other == car.collider)
        {
            if(particlePrefab)
            {
                particlePrefab.Instantiate(car.transform.position);
            }
            GameSceneManager.Current.OnGetCoin(1);
            Destroy(gameObject);
        }
    }
}
