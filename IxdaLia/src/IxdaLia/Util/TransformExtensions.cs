using System.Collections.Generic;
using UnityEngine;
using Mimeria.Util;

namespace IxdaLia.Util
{
	/// <summary>
	/// Child helpers: a child keeps the prefab's local position, rotation and scale unless a local
	/// position and rotation are given.
	/// </summary>
	public static class TransformExtensions
	{
		public static T AddChild<T>(this Transform parent, T prefab) where T : Component
		{
			return parent.NewChild(prefab);
		}

		public static T AddChild<T>(this Transform parent, T prefab, Vector3 localPosition, Quaternion localRotation) where T : Component
		{
			T child = parent.NewChild(prefab);
			child.transform.localPosition = localPosition;
			child.transform.localRotation = localRotation;
			return child;
		}

		public static GameObject AddChild(this Transform parent, GameObject prefab)
		{
			return parent.NewChild(prefab);
		}

		/// <summary>
		/// Destroys every child object (at the end of the frame, as Destroy does).
		/// </summary>
		public static void DestroyChildren(this Transform parent)
		{
			// Collected first, so the hierarchy is not walked while it changes.
			List<GameObject> children = new List<GameObject>();
			foreach(Transform child in parent)
			{
				children.Add(child.gameObject);
			}
			foreach(GameObject child in children)
			{
				Object.Destroy(child);
			}
		}
	}
}
