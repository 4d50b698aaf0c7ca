/*
 * Parallax layer whose children are spaced at random and recycled around the camera. Distribute
 * puts each child at the front or back of a linked list at random, gives it a padding in the
 * min/max distance range and lays the children out end to end. UpdatePosition then moves any child
 * that has left the window around the camera x to the opposite end. The layer itself is never
 * scaled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace IxdaLia.Game.Parallax
{
	[ExecuteInEditMode]
	public class RandomLayer : ParallaxLayer
	{
		public float minDistance;
		public float maxDistance;
	
		/// <summary>
		/// Kept in left-to-right order; recycled children move to the matching end.
		/// </summary>
		private LinkedList<RandomElement> children;
		/// <summary>
		/// Half of the larger of the camera's max width and the laid-out total width.
		/// </summary>
		private float halfWidth;
	
		protected override bool doScaleLayer
		{
			get
			{
				return false;
			}
		}
	
		protected override float UpdatePosition(float worldPos)
		{
			// Lazily laid out on first use; also available from the context menu.
			if(children == null)
				Distribute();
				
			if(children.Count == 0)
				return 0f;

			float camPos = cam.transform.position.x;
			LinkedListNode<RandomElement> node = children.First;
			// A sentinel marks the original end, so nodes moved to the back are not visited again
			// in this pass.
			LinkedListNode<RandomElement> last = new LinkedListNode<RandomElement>(null);
			children.AddLast(last);
			while(node != last)
			{
				RandomElement element = node.Value;
				LinkedListNode<RandomElement> next = node.Next;
				if(element.position + element.distance < camPos - halfWidth)
				{
					children.Remove(node);
					children.AddLast(node);
					// Example: camera at 0, halfWidth 20, distance 2 and position -25: -23 < -20,
					// so it jumps to 22.
					element.position = camPos + halfWidth + element.distance;
				}
				else if(element.position - element.distance > camPos + halfWidth)
				{
					children.Remove(node);
					children.AddFirst(node);
					element.position = camPos - halfWidth - element.distance;
				}
				node = next;
			}
			children.Remove(last);
			
			// Cancels the relative camera offset, so the base class sets the layer's x to minus
			// the scaled camera x.
			return -worldPos;
		}
		
		[ContextMenu("Distribute")]
		private void Distribute()
		{
			if(children == null)
				children = new LinkedList<RandomElement>();
			else
				children.Clear();
			foreach(Transform child in transform)
			{
				RandomElement next = new RandomElement(child, UnityEngine.Random.Range(minDistance, maxDistance));
				// Integer Range excludes 2, so this is a fair coin flip.
				if(UnityEngine.Random.Range(0, 2) == 0)
					children.AddFirst(next);
				else
					children.AddLast(next);
			}
			
			Rect bounds = cam.MaxBounds;
			float totalWidth = 0f;
			foreach(RandomElement element in children)
			{
				totalWidth += element.distance;
				// Each child is centred in its own padding: distances 2 and 3 give positions 2 and
				// 7, with a total of 10.
				element.localPosition = totalWidth;
				totalWidth += element.distance;
			}
			halfWidth = Mathf.Max(bounds.width, totalWidth) / 2f;
		}
		
		private class RandomElement
		{
			public Transform transform;
			public float distance;
			
			public RandomElement(Transform child, float dist)
			{
				transform = child;
				distance = dist;
			}
			
			public float localPosition
			{
				get
				{
					return transform.localPosition.x;
				}
				set
				{
					Vector3 pos = transform.localPosition;
					pos.x = value;
					transform.localPosition = pos;
				}
			}
			public float position
			{
				get
				{
					return transform.position.x;
				}
				set
				{
					Vector3 pos = transform.position;
					pos.x = value;
					transform.position = pos;
				}
			}
		}
	}
}
