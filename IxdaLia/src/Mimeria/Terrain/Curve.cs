using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mimeria.Util;

namespace Mimeria.Terrain
{
	/// <summary>
	/// Curve asset: blocks laid one after the other, each starting where the one before ends.
	/// </summary>
	public class Curve : ScriptableObject, IEnumerable<CurveBlock>
	{
		public CurveBlock[] blocks;

		// these will be initialized by Generate()
		private bool generated;
		private Rect innerBounds;

		/// <summary>
		/// Gets the number of blocks
		/// </summary>
		public int blockCount { get { return this.blocks != null ? this.blocks.Length : 0; } }

		/// <summary>
		/// Gets the bounds of every block together. The curve is generated first if it was not yet.
		/// </summary>
		public Rect bounds
		{
			get
			{
				if (!this.generated)
					this.Generate();
				return this.innerBounds;
			}
		}

		/// <summary>
		/// Indexer for each block. A negative index counts from the end (-1 is the last block); out
		/// of range gives null.
		/// </summary>
		public CurveBlock this[int index] { get { return ((SafeArray<CurveBlock>)this.blocks)[index]; } }

		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

		/// <summary>
		/// IEnumerable implementation
		/// </summary>
		public IEnumerator<CurveBlock> GetEnumerator()
		{
			if (this.blocks != null)
				foreach (CurveBlock block in this.blocks)
					yield return block;
		}

		/// <summary>
		/// Generates each block after the one before, then the bounds over all of them.
		/// </summary>
		public void Generate()
		{
			Rect r = new Rect();
			CurveBlock prev = null;

			if (this.blocks != null)
			{
				foreach (CurveBlock block in this.blocks)
				{
					block.Generate(prev);
					block.UpdateBounds();

					if (prev == null)
					{
						r = block.bounds;
					}
					else
					{
						// grow to hold this block too
						r.xMin = Mathf.Min(r.xMin, block.bounds.xMin);
						r.xMax = Mathf.Max(r.xMax, block.bounds.xMax);
						r.yMin = Mathf.Min(r.yMin, block.bounds.yMin);
						r.yMax = Mathf.Max(r.yMax, block.bounds.yMax);
					}

					prev = block;
				}
			}

			this.innerBounds = r;
			this.generated = true;
		}
	}
}
