// Stand-in for the Unity engine: MonoBehaviour, the base of scripts (lifecycle messages by name, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the engine.
		internal bool m_Awoken;
		internal bool m_OnEnableCalled;
		internal bool m_Started;
		// Made while a scene is being built: wakes when the whole scene is built.
		internal bool m_WakePending;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		/// <summary>
		/// Runs the routine now up to its first yield, then after each frame's Update as its
		/// yields allow. It stops when this object is destroyed or deactivated.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Coroutines.Start(this, routine);
		}
	}
}
