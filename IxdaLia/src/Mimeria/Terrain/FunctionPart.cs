using System;
using UnityEngine;

namespace Mimeria.Terrain
{
	/// <summary>
	/// One function of a CurveBlock. It is fitted to the block's area: amplitude is a share of the
	/// block height (negative goes down) and period a share of the block width.
	/// </summary>
	[Serializable]
	public sealed class FunctionPart
	{
		public FunctionType type;
		public float amplitude;
		public float period;

		public FunctionPart()
		{
			// init class defaults
			type = FunctionType.SINE;
			amplitude = 1f;
			period = 1f;
		}

		/// <summary>
		/// The height this part adds at 'at' meters from the block start. LINEAR rises
		/// amplitude * height over the whole block; SINE swings half of amplitude * height up and
		/// down once per period; COSINE makes one hill amplitude * height tall per period, starting
		/// and ending level.
		/// </summary>
		public float Apply(float at, float width, float height)
		{
			// position in the block, from 0 at its start to 1 at its end
			float t = width > 0f ? at / width : 0f;
			float size = this.amplitude * height;
			// waves run so far, in radians
			float wave = this.period != 0f ? t / this.period * 2f * Mathf.PI : 0f;

			switch (this.type)
			{
			case FunctionType.LINEAR:
				return size * t;
			case FunctionType.SINE:
				return size * 0.5f * Mathf.Sin(wave);
			case FunctionType.COSINE:
				return size * 0.5f * (1f - Mathf.Cos(wave));
			default:
				return 0f;
			}
		}
	}
}
