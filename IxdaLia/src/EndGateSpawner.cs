/*
 * A loading component that reads the level's end distance and the camera width in OnLoad. Update
 * waits until loaded is set, then, once the car is within a camera width of that distance, creates
 * the end gate on the terrain raised by one unit.
 */
using IxdaLia.Game.Car;
using IxdaLia.Game.Terrain;
using IxdaLia.Manager;
using IxdaLia.Util;
using UnityEngine;
using IxdaLia.Game.Camera;

public class EndGateSpawner : LoadingBehaviour
{
    public EndGateBehaviour endPrefab;
    float endDistance;
    float cameraWidth;

    void Update()
    {
        if(loaded)
        {
            if(CarBehaviour.Current.transform.position.x + cameraWidth >= endDistance)
            {
                EndGateBehaviour end = endPrefab.Instantiate(new Vector3(endDistance, 0));
                end.EndDistance = endDistance;
                TerrainBehaviour.Current.AdjustHeight(end.transform);
                end.transform.Translate(new Vector3(0, 1));
                // Removing only this component stops further checks, so exactly one gate is
                // created.
                Destroy(this);
            }
        }
    }

    public override void OnLoad()
    {
        endDistance = GameManager.CurrentLevel.endDistance;
        cameraWidth = CameraBehaviour.Current.MaxBounds.width;
    }
}
