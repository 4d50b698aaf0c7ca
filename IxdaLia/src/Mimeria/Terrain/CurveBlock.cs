using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mimeria.Util;

namespace Mimeria.Terrain
{
	/// <summary>
	/// Serializable object that defines curve points.
	/// </summary>
	[Serializable]
	public sealed class CurveBlock : IEnumerable<Vector2>
	{
		public const float CURVE_STEP = 1f; // step along the curve
		public const float ANGLE_STEP = 5f; // step inside a joint
		
		public float width;
		public float height;
		public FunctionPart[] functions;
		
		// these will be initialized by Generate()
		private SafeArray<Vector2> points;
		private float startAngle;
		private float endAngle;

		public CurveBlock()
		{
			// init class defaults
			width = 1f;
			height = 1f;
			functions = new FunctionPart[0];
		}

		/// <summary>
		/// Gets the number of points (excluding curve function changes in the middle)
		/// </summary>
		public int pointCount { get { return points.length; } }

		/// <summary>
		/// Gets the absolute starting position
		/// </summary>
		public Vector2 startPosition { get; private set; }

		/// <summary>
		/// Gets the absolute starting position (without joint)
		/// </summary>
		public Vector2 startCurve { get; private set; }

		/// <summary>
		/// Gets the absolute ending position
		/// </summary>
		public Vector2 endPosition { get; private set; }

		/// <summary>
		/// Gets the calculated bounds.
		/// </summary>
		public Rect bounds { get; private set; }

		/// <summary>
		/// Indexer for each curve points (excluding curve function changes in the middle)
		/// </summary>
		public Vector2 this[int index] { get { return this.startPosition + points[index]; } }

		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

		/// <summary>
		/// IEnumerable implementation
		/// </summary>
		public IEnumerator<Vector2> GetEnumerator()
		{
			for (int i = 0; i < points.length; i++)
				yield return this.startPosition + points[i];
		}

		/// <summary>
		/// Validates serialized values.
		/// </summary>
		public void LimitValues()
		{
			// don't allow negative
			this.width = Mathf.Max(this.width, 0f);
			this.height = Mathf.Max(this.height, 0f);
		}

		/// <summary>
		/// Builds this block's points relative to startPosition. prev must already be generated,
		/// because its endPosition and endAngle are read here.
		/// </summary>
		public void Generate(CurveBlock prev)
		{
			this.LimitValues();

			// first generate from a reference 0,0 point
			List<Vector2> tmp = this.GenerateCurve();

			if (prev == null)
			{
				this.points = tmp.ToArray();
				this.startPosition = Vector2.zero;
				this.startCurve = this.startPosition;
				// SafeArray index -1 is the last point, so the end is the curve's final point.
				this.endPosition = this.startPosition + this.points[-1];
				
				return;
			}
			
			// then place the curve to the previous block
			List<Vector2> jointCurves = this.GenerateJoint(prev.endAngle, this.startAngle);
			
			// offset by the joint final position
			Vector2 jointOffset = jointCurves[jointCurves.Count - 1];
			
			// The last joint point is dropped because the curve's own first point, (0,0) plus
			// jointOffset, lands on the same spot.
			jointCurves.RemoveAt(jointCurves.Count - 1);
			
			// move curve after the joint
			foreach (Vector2 v in tmp)
			{
				jointCurves.Add(jointOffset + v);
			}
			
			this.points = jointCurves.ToArray();
			
			this.startPosition = prev.endPosition;
			// startCurve is where the function curve begins after the joint. startPosition stays
			// on the previous block's end.
			this.startCurve = this.startPosition + jointOffset;
			this.endPosition = this.startPosition + this.points[-1];
		}

		/// <summary>
		/// Calculate bounds only in this block
		/// </summary>
		public void UpdateBounds()
		{
			Rect r = new Rect();

			// An empty block keeps a zero Rect.
			if (this.pointCount > 0)
			{
				// it's always aligned
				r.xMin = this.startPosition.x;
				// The x range comes straight from start and end because points only advance in x.
				r.xMax = this.endPosition.x;

				// initialize with starting point
				r.yMin = this.startPosition.y;
				r.yMax = this.startPosition.y;

				// calculate range of the rest of the points
				foreach (Vector2 curvePos in this)
				{
					r.yMin = Mathf.Min(r.yMin, curvePos.y);
					r.yMax = Mathf.Max(r.yMax, curvePos.y);
				}
			}
			
			this.bounds = r;
		}

		/// <summary>
		/// Generate points representing this curve
		/// </summary>
		private List<Vector2> GenerateCurve()
		{
			List<Vector2> curve = new List<Vector2>();
			
			// calculate applied functions for starting height. relative to this is where it starts to look good
			float time = 0f;
			// Every height is shifted by the value at 0, so the curve always begins at (0,0).
			float startApply = this.ApplyComposition(time);
			
			// set first point
			curve.Add(Vector2.zero);
			
			// iterate between functions (and each function)
			while (time < this.width)
			{
				// get point
				time = Mathf.MoveTowards(time, this.width, CURVE_STEP);
				Vector2 current = new Vector2(time, this.ApplyComposition(time) - startApply);
				
				// add point
				curve.Add(current);
			}
			
			// calculate angles
			if (curve.Count >= 2)
			{
				Vector2 startDiff = curve[1] - curve[0];
				Vector2 endDiff = curve[curve.Count - 1] - curve[curve.Count - 2];
				
				this.startAngle = Mathf.Atan2(startDiff.y, startDiff.x) * Mathf.Rad2Deg;
				this.endAngle = Mathf.Atan2(endDiff.y, endDiff.x) * Mathf.Rad2Deg;
			}
			else
			{
				this.startAngle = 0f;
				this.endAngle = 0f;
			}
			
			return curve;
		}

		/// <summary>
		/// Generate joint points to this curve.
		/// The curve starts at (0, 0) so the first point is relative to previous CurveBlock.
		/// Joints are generated in a globally increasing sense.
		/// Example: startAngle = -60 and endAngle = 45, CurveBlock will go from -60 to 45 (including passing 0)
		/// </summary>
		private List<Vector2> GenerateJoint(float prevAngle, float nextAngle)
		{
			List<Vector2> joint = new List<Vector2>();

			float angle = prevAngle;
			Vector2 currentPos = Vector2.zero;

			// add first point
			joint.Add(currentPos);

			// Steps of ANGLE_STEP degrees until the next block's start angle is reached. For
			// example, -60 to 45 takes 21 steps.
			while (Mathf.DeltaAngle(angle, nextAngle) != 0f)
			{
				angle = Mathf.MoveTowardsAngle(angle, nextAngle, ANGLE_STEP);
				
				Vector2 diff = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

				// Scales each step so x advances exactly 1. For example, at 45 degrees the step
				// becomes (1,1).
				diff *= 1 / diff.x;
				
				// add point
				currentPos = currentPos + diff;
				joint.Add(currentPos);
			}
			
			return joint;
		}

		/// <summary>
		/// Submit all applied functions.
		/// </summary>
		/// <param name="at">Relative position of x in meters from start so it can fit the area</param>
		private float ApplyComposition(float at)
		{
			float total = 0f;
			
			if (this.functions != null)
			{
				foreach (FunctionPart function in this.functions)
				{
					// Functions are summed. A null or empty array gives a flat 0.
					total += function.Apply(at, this.width, this.height);
				}
			}
			
			return total;
		}
	}
}
