/*
 * Base for components whose work runs in OnLoad, with a priority and a loaded flag.
 */
using UnityEngine;

public abstract class LoadingBehaviour : MonoBehaviour
{
	[HideInInspector] public int loadPriority;

	public bool loaded { get; set; }
	
	public abstract void OnLoad();
}
