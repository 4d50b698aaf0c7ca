/*
 * Tells the scene manager once that the level is finished when the car reaches EndDistance.
 * Destroy(this) removes only this component, so the gate object stays.
 */
using IxdaLia.Game.Car;
using UnityEngine;

public class EndGateBehaviour : MonoBehaviour
{
    public float EndDistance
    { get; set; }

    void Update()
    {
        if(CarBehaviour.Current.transform.position.x >= EndDistance)
        {

            GameSceneManager.Current.OnFinishLevel();
            Destroy(this);
        }
    }
}
