// Stand-in for the Unity engine: ScriptableObject, a data asset made by script or loaded from the resources.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		/// <summary>
		/// A new instance; Awake and OnEnable are called on it, as Unity does.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMethod(so, "Awake");
			Engine.CallMethod(so, "OnEnable");
			return so;
		}
	}
}
