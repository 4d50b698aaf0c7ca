/*
 * A loading component that, once loaded and while Running, walks the level's spawnpoints and
 * tutorial markers in array order. Each one is handled as soon as its position comes within a
 * camera width ahead of the car. For a spawnpoint it makes a weighted random choice between
 * nothing, a coin block and one hiker type, then places the result on the terrain. OnLoad also
 * sets gravity from the world and resets both cursors.
 */
using IxdaLia.Data;
using IxdaLia.Game;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Car;
using IxdaLia.Game.Terrain;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Tutorials;
using IxdaLia.Manager;
using IxdaLia.Util;
using System.Linq;
using UnityEngine;

public class SpawnerBehaviour : LoadingBehaviour
{
    static SpawnerBehaviour _current;
    /// <summary>
    /// Looked up from the scene manager on first use and cached.
    /// </summary>
    public static SpawnerBehaviour Current
    {
        get
        {
            if(_current) return _current;
            _current = SceneManager.GetComponent<SpawnerBehaviour>();
            return _current;
        }
    }

    public bool Running
    { get; set; }

    CarBehaviour car;
    Spawnpoint[] spawnpoints;
    TutorialMarker[] tutorialMarkers;
    CoinBlockBehaviour[] coinBlocks;
    CaroneiroBehaviour[] caroneiros;
    float cameraWidth;
    int currentSpawnpoint;
    int currentTutorialMarker;

    public override void OnLoad()
    {
        WorldInfo world = GameManager.CurrentWorld;
        LevelInfo level = GameManager.CurrentLevel;
        Physics.gravity = Vector3.down * world.gravity;
        spawnpoints = level.spawnpoints;
        // Missing marker, block or hiker arrays become empty arrays, so the loops below just do
        // nothing. Spawnpoints are left as they are, so Update checks them for null.
        tutorialMarkers = level.tutorialMarkers ?? new TutorialMarker[0];
        coinBlocks = world.coinBlocks ?? new CoinBlockBehaviour[0];
        caroneiros = world.caroneiros ?? new CaroneiroBehaviour[0];
        cameraWidth = CameraBehaviour.Current.MaxBounds.width;
        currentSpawnpoint = 0;
        currentTutorialMarker = 0;
        car = CarBehaviour.Current;
        Running = true;
    }

    void Update()
    {
        // Nothing spawns before OnLoad has read the level's spawnpoints.
        if(loaded && Running && spawnpoints != null)
        {
            SpawnAll();
        }
    }

    /// <summary>
    /// Each loop stops at the first entry still out of range, so entries are expected in ascending
    /// position order. Several entries that come into range in one frame are all handled in that
    /// frame.
    /// </summary>
    void SpawnAll()
    {
        while(currentSpawnpoint < spawnpoints.Length &&
              car.transform.position.x + cameraWidth >= spawnpoints[currentSpawnpoint].position)
        {
            Spawnpoint sp = spawnpoints[currentSpawnpoint++];
            float pos = sp.position;

            // The total weight of all outcomes for this spawnpoint.
            int chance = sp.nothingChance + sp.coinChance;
            foreach(CaroneiroChance cc in sp.caroneiroChances)
            {
                chance += cc.realChance;
            }

            // The integer Range excludes its maximum, so rng falls between 0 and chance - 1. For
            // example, with nothing 50, coin 30 and hikers 10 and 10, rng 85 becomes 35, then 5,
            // which picks the first hiker. Rng 95 becomes 45, then 15, which picks the second.
            int rng = Random.Range(0, chance);

            if(rng < sp.nothingChance)
            {
                // do nothing
            }
            else
            {
                rng -= sp.nothingChance;
                if(rng < sp.coinChance)
                {
                    SpawnCoin(pos);
                }
                else
                {
                    rng -= sp.coinChance;
                    int chosenIndex = -1;
                    for(int i = 0; i < sp.caroneiroChances.Length; i++)
                    {
                        CaroneiroChance cc = sp.caroneiroChances[i];

                        int tempchance = cc.realChance;

                        if(rng < tempchance)
                        {
                            chosenIndex = i;
                            break;
                        }
                        else
                        {
                            rng -= tempchance;
                        }
                    }
                    if(chosenIndex != -1)
                    {
                        // If the world has no prefab of the chosen type, this returns null and
                        // SpawnAt spawns nothing.
                        CaroneiroBehaviour prefab = caroneiros.FirstOrDefault((CaroneiroBehaviour cb) => cb.type == sp.caroneiroChances[chosenIndex].type);
                        SpawnAt<CaroneiroBehaviour>(pos, prefab);
                    }
                }
            }
        }
        while(currentTutorialMarker < tutorialMarkers.Length &&
              car.transform.position.x + cameraWidth >= tutorialMarkers[currentTutorialMarker].position)
        {
            TutorialMarker tm = tutorialMarkers[currentTutorialMarker++];
            // A checker is created at the marker's x and receives its type and enable flag.
            TutorialChecker tc = UnityUtil.NewSceneObject<TutorialChecker>(new Vector3(tm.position, 0));
			tc.UpdateData(tm.type, tm.enable);
        }
    }

    public CoinBlockBehaviour GetRandomCoinBlock()
    {
        return coinBlocks.Length > 0 ? coinBlocks[Random.Range(0, coinBlocks.Length)] : null;
    }

    public void SpawnCoin(float at)
    {
        // With no coin blocks in the world, a coin outcome spawns nothing.
        if(coinBlocks.Length > 0)
        {
            CoinBlockBehaviour cb = SpawnAt<CoinBlockBehaviour>(at, GetRandomCoinBlock());
            cb.PositionCoins();
        }
    }

    public T SpawnAt<T>(float at, T prefab) where T : Component
    {
        if(prefab == null)
        {
            return null;
        }
        else
        {
            // The prefab is created at height 0 and then placed on the terrain by AdjustHeight.
            T result = prefab.Instantiate(new Vector3(at, 0));
            TerrainBehaviour.Current.AdjustHeight(result.transform);
            return result;
        }
    }
}
