/*
 * A roadside hiker that idles, waves goodbye once the car has passed it, and removes itself once
 * it falls more than a camera width behind the car. When the car's collider enters its trigger and
 * the car's OnCaroneiroEnter accepts it, it reports the encounter to the scene manager and hides
 * its model and collider. Awake must find the "model" child before Update or OnTriggerEnter use
 * it.
 */
using IxdaLia.Game;
using IxdaLia.Game.Caroneiros;
using IxdaLia.Game.Caroneiros.Effects;
using IxdaLia.Game.Car;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Particles;
using UnityEngine;

public class CaroneiroBehaviour : MonoBehaviour
{
    public CaroneiroType type;
    public CaroneiroHeadBehaviour headPrefab;
    public CaroneiroEffect effectPrefab;
    public Animation popupPrefab;
    public GameObject winCaroneiro;
    public ParticleBehaviour particlePrefab;
    Transform model;
    Animation anim;
    bool goodbye;

    void Awake()
    {
        model = transform.Find("model");
        anim = model.animation;
        goodbye = false;
        if(anim)
        {
            anim.Play(CaroneiroConstants.ANIM_IDLE);
        }
    }

    void Update()
    {
        CarBehaviour car = CarBehaviour.Current;
        float diff = car.transform.position.x - transform.position.x; // distance between car and caroneiro
        if(diff > CameraBehaviour.Current.MaxBounds.width)
        {
            Destroy(gameObject);
            return;
        }
        // A positive diff means the car is ahead of the hiker. The goodbye flag limits this to
        // once, and the activeSelf check keeps a picked-up, hidden hiker from waving.
        if(!goodbye && diff > 0 && model.gameObject.activeSelf)
        {
            goodbye = true;
            // Negating only the x scale mirrors the model horizontally. Without the goodbye flag
            // it would flip back and forth every frame.
            model.localScale = Vector3.Scale(model.localScale, new Vector3(-1, 1, 1));
            if(anim)
            {
                anim.Play(CaroneiroConstants.ANIM_GOODBYE);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other == CarBehaviour.Current.collider)
        {
            if(CarBehaviour.Current.OnCaroneiroEnter(headPrefab, particlePrefab))
            {
                GameSceneManager.Current.OnEncouterCaroneiro(this);
                model.gameObject.SetActive(false);
                collider.enabled = false;
            }
        }
    }
}
