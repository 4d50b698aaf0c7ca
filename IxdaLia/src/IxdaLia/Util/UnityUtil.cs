using UnityEngine;

namespace IxdaLia.Util
{
	/// <summary>
	/// Object creation helpers.
	/// </summary>
	public static class UnityUtil
	{
		/// <summary>
		/// A live copy of the prefab, typed as the prefab.
		/// </summary>
		public static T Instantiate<T>(T prefab) where T : Object
		{
			return (T)Object.Instantiate(prefab);
		}

		/// <summary>
		/// A new root object in the scene, named after T, holding a fresh T and placed at position.
		/// </summary>
		public static T NewSceneObject<T>(Vector3 position) where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.transform.position = position;
			return go.AddComponent<T>();
		}
	}
}
