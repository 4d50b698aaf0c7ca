/*
 * Turns off emission on this object's legacy emitter and particle system when added, then destroys
 * the game object once neither has live particles.
 */
using System;
using UnityEngine;

namespace IxdaLia.Game.Particles
{
	public class AutoRemoveParticle : MonoBehaviour
	{
		private ParticleEmitter emitter;
		private ParticleSystem system;
	
		public void Awake()
		{
			emitter = particleEmitter;
			system = particleSystem;
			if(emitter)
				emitter.emit = false;
			if(system)
				system.enableEmission = false;
		}
		
		private void LateUpdate()
		{
			// A missing component counts as empty.
			if((emitter == null || emitter.particleCount == 0) && (system == null || system.particleCount == 0))
				UnityEngine.Object.Destroy(gameObject);
		}
	}
}
