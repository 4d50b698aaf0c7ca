/*
 * On load, destroys this object's children and adds the current world's background as a new child.
 */
using UnityEngine;
using IxdaLia.Util;
using IxdaLia.Manager;
using IxdaLia.Data;
using IxdaLia.Game.Parallax;

public class BackgroundBehaviour : LoadingBehaviour
{
	#region Lifecycle
	
	public override void OnLoad()
	{
		transform.DestroyChildren();
		
		transform.AddChild(GameManager.CurrentWorld.background);
	}
	
	#endregion
}
