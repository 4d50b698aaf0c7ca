/*
 * StopEmitting halts every emitter and particle system under this object and gives each an
 * AutoRemoveParticle. This object destroys itself once it has no children left.
 */
using System;
using UnityEngine;

namespace IxdaLia.Game.Particles
{
	public class ParticleBehaviour : MonoBehaviour
	{
		public void StopEmitting()
		{
			foreach(ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>())
			{
				emitter.emit = false;
				emitter.gameObject.AddComponent<AutoRemoveParticle>();
			}
			foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
			{
				system.enableEmission = false;
				system.gameObject.AddComponent<AutoRemoveParticle>();
			}
		}
		
		private void LateUpdate()
		{
			if(transform.GetChildCount() <= 0)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}
