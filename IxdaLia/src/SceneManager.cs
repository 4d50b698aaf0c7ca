using UnityEngine;

/// <summary>
/// Base of a scene's controller. The controller of the scene last loaded is Current; scene parts
/// are found through it.
/// </summary>
public class SceneManager : MonoBehaviour
{
	private static SceneManager current;

	public static SceneManager Current
	{
		get
		{
			return current;
		}
	}

	/// <summary>
	/// The scene's T: the first live, active component of that type, or null.
	/// </summary>
	public new static T GetComponent<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	protected virtual void Awake()
	{
		current = this;
	}
}
