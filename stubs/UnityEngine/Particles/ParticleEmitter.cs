// Stand-in for the Unity engine: ParticleEmitter (legacy particles), data only: no particles are made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public ParticleEmitter()
		{
			emit = true;
		}

		/// <summary>
		/// Whether it would emit; nothing is simulated.
		/// </summary>
		public bool emit { get; set; }

		/// <summary>
		/// Always 0: no particles are simulated.
		/// </summary>
		public int particleCount
		{
			get { return 0; }
		}
	}
}
