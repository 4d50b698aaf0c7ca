using UnityEngine;

namespace Mimeria.Util
{
	public static class UnityUtil
	{
		/// <summary>
		/// Excludes all assets, immutable and resources
		/// </summary>
		public static T[] FindAllObjects<T>() where T : UnityEngine.Object
		{
			// The cast holds because the call returns only objects of type T.
			return (T[])Resources.FindObjectsOfTypeAll(typeof(T));
		}
		
		/// <summary>
		/// Instantiate object, put it as NGUI child and reset it's transform
		/// </summary>
		public static GameObject NewChild(this Transform parent, GameObject prefab)
		{
			return parent.NewChild(prefab.transform).gameObject;
		}

		/// <summary>
		/// Instantiate object, put it as NGUI child and reset it's transform
		/// </summary>
		public static T NewChild<T>(this Transform parent, T prefab) where T : Component
		{
			T newObject = (T)Object.Instantiate(prefab);
			
			// Local values are copied from the prefab after parenting, so the new parent's
			// transform doesn't change them.
			newObject.transform.parent = parent;
			newObject.transform.localPosition = prefab.transform.localPosition;
			newObject.transform.localRotation = prefab.transform.localRotation;
			newObject.transform.localScale = prefab.transform.localScale;
			
			return newObject;
		}
	}
}
