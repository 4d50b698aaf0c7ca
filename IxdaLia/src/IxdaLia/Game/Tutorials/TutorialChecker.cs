/*
 * Waits until the car's x reaches this object's x, then applies its stored tutorial type and flag
 * to the scene and destroys itself. It is destroyed without effect if the camera's max-bounds left
 * edge passes it first.
 */
using System;
using UnityEngine;
using IxdaLia.Game.Camera;
using IxdaLia.Game.Car;

namespace IxdaLia.Game.Tutorials
{
	public class TutorialChecker : MonoBehaviour
	{
		private GUI.Game.TouchTutorialType type;
		private bool enable;
	
		private void Update()
		{
			if(CarBehaviour.Current.transform.position.x >= transform.position.x)
			{
				GameSceneManager.Current.UpdateTutorial(type, enable);
				UnityEngine.Object.Destroy(gameObject);
			}
			else if(CameraBehaviour.Current.MaxBounds.xMin >= transform.position.x)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	
		public void UpdateData(GUI.Game.TouchTutorialType type, bool enable)
		{
			this.type = type;
			this.enable = enable;
		}
	}
}
