// Stand-in for the Unity engine: Object, the base of everything the engine holds (destroyed objects equal null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;

		internal readonly int m_InstanceID;
		internal bool m_Destroyed;
		// Set while OnDisable/OnDestroy run for it, so it is not destroyed twice.
		internal bool m_Destroying;
		string m_Name = "";

		public Object()
		{
			m_InstanceID = ++s_NextInstanceID;
		}

		/// <summary>
		/// A component's name is its GameObject's name.
		/// </summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && c.m_GameObject != null) return c.m_GameObject.name;
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.m_GameObject != null) c.m_GameObject.name = value;
				else m_Name = value ?? "";
			}
		}

		public HideFlags hideFlags { get; set; }

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return o != null && this == o;
		}

		public override int GetHashCode() { return m_InstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// A copy of a GameObject tree (or of the tree holding a component, returning the copied
		/// component) whose references into the tree point at the copies; other objects are copied alone.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return Copier.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copier.Instantiate(original, true, position, rotation);
		}

		/// <summary>
		/// Destroyed at the end of the frame (or t seconds of game time later).
		/// </summary>
		public static void Destroy(Object obj)
		{
			const float t = 0f;
			if (IsNull(obj)) return;
			if (IsTemplate(obj))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			if (!allowDestroyingAssets && IsTemplate(obj))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			Engine.DestroyNow(obj);
		}

		static bool IsTemplate(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) go = ((Component)obj).m_GameObject;
			return go != null && go.m_Template;
		}

		/// <summary>
		/// The object's root GameObject survives scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).m_GameObject;
			if (go == null) return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Live objects only (not templates, not destroyed): components on active GameObjects
		/// (disabled ones too) or active GameObjects, in creation order.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.activeInHierarchy) result.Add(go);
			}
			else if (typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
			{
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.m_Components)
						if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Live components of type T on active GameObjects (disabled ones too), in creation order.
		/// </summary>
		internal static List<T> LiveComponents<T>() where T : Component
		{
			var result = new List<T>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					T t = c as T;
					if (t != null && !c.m_Destroyed) result.Add(t);
				}
			}
			return result;
		}
	}
}
