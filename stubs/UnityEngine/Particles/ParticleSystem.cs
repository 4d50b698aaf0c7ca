// Stand-in for the Unity engine: ParticleSystem, data only: no particles are made; Play prints a line.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public ParticleSystem()
		{
			enableEmission = true;
		}

		public bool enableEmission { get; set; }

		/// <summary>
		/// Always 0: no particles are simulated.
		/// </summary>
		public int particleCount
		{
			get { return 0; }
		}

		public void Play()
		{
			Host.Output("ParticleSystem Play on " + gameObject.name);
		}
	}
}
