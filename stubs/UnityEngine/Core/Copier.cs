// Stand-in for the Unity engine: Instantiate's copying of objects and GameObject trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are read as Unity's serializer reads them

namespace UnityEngine
{
	/// <summary>
	/// Each copied component is made fresh with its constructor, then its fields are copied from the
	/// original: value types, strings and UnityEngine.Object references (those pointing into the
	/// copied tree now point at the copies), arrays and List&lt;T&gt; (new containers, elements copied the
	/// same way) and [Serializable] classes (copied deep). [NonSerialized] and readonly fields,
	/// delegates and other reference types keep the fresh constructor value.
	/// </summary>
	internal static class Copier
	{
		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component != null) go = component.m_GameObject;
			if (go == null) return CopyAsset(original);

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var made = new List<GameObject>();
			GameObject root = MakeTree(go, map, pairs, made);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, map);
				Behaviour b = pair.Key as Behaviour;
				if (b != null) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
			}
			foreach (KeyValuePair<Component, Component> pair in pairs) pair.Value.OnCopied(pair.Key);

			Transform src = go.m_Transform;
			Transform dst = root.m_Transform;
			dst.m_LocalPosition = placed ? position : src.position;
			dst.m_LocalRotation = placed ? rotation : src.rotation;
			dst.m_LocalScale = src.m_LocalScale;
			root.name = go.name + "(Clone)";

			if (!root.m_Template)
			{
				foreach (GameObject g in made)
				{
					if (!g.activeInHierarchy) continue;
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null) Engine.Wake(mb);
					}
				}
			}
			return component != null ? (Object)map[component] : root;
		}

		static GameObject MakeTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
		{
			var dst = new GameObject(src.name);
			made.Add(dst);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			dst.m_Transform.m_LocalPosition = src.m_Transform.m_LocalPosition;
			dst.m_Transform.m_LocalRotation = src.m_Transform.m_LocalRotation;
			dst.m_Transform.m_LocalScale = src.m_Transform.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)MakeFresh(c.GetType());
				Engine.Attach(dst, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject childCopy = MakeTree(child.m_GameObject, map, pairs, made);
				childCopy.m_Transform.m_Parent = dst.m_Transform;
				dst.m_Transform.m_Children.Add(childCopy.m_Transform);
			}
			return dst;
		}

		static Object CopyAsset(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Object copy = (Object)MakeFresh(original.GetType());
			CopyFields(original, copy, map);
			copy.name = original.name + "(Clone)";
			ScriptableObject so = copy as ScriptableObject;
			if (so != null)
			{
				Engine.CallMethod(so, "Awake");
				Engine.CallMethod(so, "OnEnable");
			}
			return copy;
		}

		static object MakeFresh(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		/// <summary>
		/// The fields declared below the engine's own base classes (Object, Component, Behaviour,
		/// MonoBehaviour, ScriptableObject), or all of them for other classes.
		/// </summary>
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (s_Fields.TryGetValue(type, out found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
				list.AddRange(t.GetFields(FieldFlags));
			found = list.ToArray();
			s_Fields[type] = found;
			return found;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				// Fields that are private and lack [SerializeField] are copied here too. Unity's
				// Instantiate copies only serialized fields (public ones or those marked
				// [SerializeField]) and leaves the rest at the value the fresh object was built
				// with.
				if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) continue;
				object value = f.GetValue(src);
				bool keep;
				object copied = CopyValue(value, map, out keep);
				if (!keep) f.SetValue(dst, copied);
			}
		}

		/// <summary>
		/// The copy of one value; keepFresh when the copy's own (constructor) value should stay.
		/// </summary>
		static object CopyValue(object value, Dictionary<object, object> map, out bool keepFresh)
		{
			keepFresh = false;
			if (value == null) return null;
			Object obj = value as Object;
			if (obj != null)
			{
				object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
			if (value is Delegate)
			{
				keepFresh = true;
				return null;
			}
			if (type.IsValueType)
			{
				// A boxed copy already; its reference fields are copied in place.
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
					bool keep;
					object inner = CopyValue(f.GetValue(value), map, out keep);
					if (!keep) f.SetValue(value, inner);
				}
				return value;
			}
			object done;
			if (map.TryGetValue(value, out done)) return done;
			Array array = value as Array;
			if (array != null)
			{
				// A multidimensional array is copied here with a shallow Array.Clone. Unity does
				// not serialize such arrays, so in Unity the copy keeps the value the fresh object
				// was built with.
				if (array.Rank != 1) return array.Clone();
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					bool keep;
					object item = CopyValue(array.GetValue(i), map, out keep);
					copy.SetValue(keep ? null : item, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type, list.Count);
				map[value] = copy;
				foreach (object element in list)
				{
					bool keep;
					object item = CopyValue(element, map, out keep);
					copy.Add(keep ? null : item);
				}
				return copy;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is IEnumerable))
			{
				object copy = MakeFresh(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			keepFresh = true;
			return null;
		}
	}
}
