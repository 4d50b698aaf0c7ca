using UnityEngine;

/// <summary>
/// Copies of a component's object, returned as the same component of the copy. Global, as its
/// callers outside IxdaLia.Util (e.g. CoinBehaviour) call it without a using.
/// </summary>
public static class ComponentExtensions
{
	public static T Instantiate<T>(this T prefab) where T : Component
	{
		return (T)Object.Instantiate(prefab);
	}

	/// <summary>
	/// The copy is placed at the world position, with the prefab's rotation.
	/// </summary>
	public static T Instantiate<T>(this T prefab, Vector3 position) where T : Component
	{
		return (T)Object.Instantiate(prefab, position, prefab.transform.rotation);
	}
}
