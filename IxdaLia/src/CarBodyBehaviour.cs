using UnityEngine;
using IxdaLia.Manager;

public class CarBodyBehaviour : MonoBehaviour {

	public Animation animationTarget;
	public MeshRenderer tintTarget;
	
	public Vector2 headPosition;
	
	void Start () {
		animationTarget.Play("moving");
		// The car colour comes from the current character.
		tintTarget.material.color = GameManager.Character.GetCarColor();
	}
}
