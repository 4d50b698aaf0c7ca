/*
 * Starts the body's moving animation and tints its material with the car colour from the character
 * settings as soon as the body spawns.
 */
using UnityEngine;
using IxdaLia.Manager;
using IxdaLia.Game.Car;

public class CarBodyBehaviour : MonoBehaviour {

	public Animation animationTarget;
	public MeshRenderer tintTarget;
	
	public Vector2 headPosition;
	
	void Start () {
		animationTarget.Play(CarConstants.ANIM_BODY_MOVING);
		tintTarget.material.color = GameManager.Character.GetCarColor();
	}
}
