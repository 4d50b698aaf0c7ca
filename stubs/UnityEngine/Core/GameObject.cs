// Stand-in for the Unity engine: GameObject, a named holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// A template (a prefab asset built by the host) is not live: no lifecycle, not found by Find*.
		internal bool m_Template;
		internal bool m_DontDestroyOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		/// <summary>
		/// Deactivating calls OnDisable and stops the coroutines of the behaviours below; activating
		/// wakes them (Awake if not yet, OnEnable for the enabled ones).
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			List<GameObject> before = Engine.ActiveSubtree(this);
			m_ActiveSelf = value;
			Engine.ActivationChanged(this, before);
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		/// <summary>
		/// The first on this object or below it, active objects only.
		/// </summary>
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			foreach (GameObject go in Engine.Subtree(this, false))
			{
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (!includeInactive && !activeInHierarchy) return list.ToArray();
			foreach (GameObject go in Engine.Subtree(this, includeInactive))
				list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>
		/// Calls the method of that name on every behaviour of this object (not when it is inactive).
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.SendMessageTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
