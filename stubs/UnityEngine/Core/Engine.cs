// Stand-in for the Unity engine: the live-object registry, lifecycle calls by name, destroys, scenes and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	/// <summary>
	/// Everything runs in creation order. Objects made while a prefab is being built are templates
	/// (no lifecycle); behaviours made while a scene is being built wake once the scene is built.
	/// </summary>
	internal static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		// Enabled behaviours waiting for Start.
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// > 0 while a prefab template is being built.
		internal static int s_AssetDepth;
		// Behaviours made during the scene build now running, or null.
		static List<MonoBehaviour> s_SceneBuild;

		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static string s_SceneName = "";
		static string s_PendingLoad;
		static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
		internal static bool s_QuitPending;

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			if (s_AssetDepth > 0) go.m_Template = true;
			else s_Objects.Add(go);
		}

		internal static List<GameObject> LiveObjects() { return s_Objects; }

		/// <summary>
		/// The object and everything below it (preorder); without includeInactive, inactive objects
		/// and what is below them are left out (the caller checks the object itself).
		/// </summary>
		internal static List<GameObject> Subtree(GameObject go, bool includeInactive)
		{
			var list = new List<GameObject>();
			AddSubtree(go, includeInactive, list);
			return list;
		}

		static void AddSubtree(GameObject go, bool includeInactive, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				if (includeInactive || child.m_GameObject.m_ActiveSelf) AddSubtree(child.m_GameObject, includeInactive, list);
		}

		/// <summary>
		/// The objects at and below go that are active in the hierarchy now.
		/// </summary>
		internal static List<GameObject> ActiveSubtree(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return new List<GameObject>();
			return Subtree(go, false);
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (Object.IsNull(go)) throw new NullReferenceException("AddComponent on a destroyed GameObject");
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform)) return go.m_Transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type required = rc.m_Type0;
				if (required != null && !required.IsAbstract && go.GetComponent(required) == null) AddComponent(go, required);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_Template && !mb.m_WakePending) Wake(mb);
			return c;
		}

		/// <summary>
		/// Puts a new component on the object and registers it (woken later by the caller).
		/// </summary>
		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || go.m_Template) return;
			s_Behaviours.Add(mb);
			if (s_SceneBuild != null)
			{
				mb.m_WakePending = true;
				s_SceneBuild.Add(mb);
			}
		}

		/// <summary>
		/// Awake (once) and OnEnable (when enabled) for a behaviour of an active live object.
		/// </summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.m_WakePending || mb.m_GameObject.m_Template) return;
			GameObject go = mb.m_GameObject;
			if (!go.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Destroyed || mb.m_Destroying || !go.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				if (!mb.m_Started) s_StartQueue.Add(mb);
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (go == null || go.m_Template || mb.m_WakePending || !go.activeInHierarchy) return;
			if (mb.m_Enabled) Wake(mb);
			else Disable(mb);
		}

		/// <summary>
		/// After an activation or a parent change: wakes what became active, disables (and stops the
		/// coroutines of) what became inactive.
		/// </summary>
		internal static void ActivationChanged(GameObject go, List<GameObject> before)
		{
			if (go.m_Template || go.m_Destroyed) return;
			List<GameObject> after = ActiveSubtree(go);
			var was = new HashSet<GameObject>(before);
			var now = new HashSet<GameObject>(after);
			foreach (GameObject g in before)
			{
				if (now.Contains(g)) continue;
				foreach (MonoBehaviour mb in Behaviours(g))
				{
					Disable(mb);
					Coroutines.StopAll(mb);
				}
			}
			foreach (GameObject g in after)
			{
				if (was.Contains(g)) continue;
				foreach (MonoBehaviour mb in Behaviours(g)) Wake(mb);
			}
		}

		static List<MonoBehaviour> Behaviours(GameObject go)
		{
			var list = new List<MonoBehaviour>();
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) list.Add(mb);
			}
			return list;
		}

		// ---- methods by name ----

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Methods[type] = byName;
			}
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			var list = new List<MethodInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					// An override found lower down hides the base declaration.
					if (list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) continue;
					list.Add(m);
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		static MethodInfo MethodFor(Type type, string name, object arg)
		{
			MethodInfo[] all = Methods(type, name);
			if (all.Length <= 1) return all.Length == 1 ? all[0] : null;
			foreach (MethodInfo m in all)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
			}
			foreach (MethodInfo m in all)
				if (m.GetParameters().Length == 0) return m;
			return all[0];
		}

		/// <summary>
		/// Calls the method of that name on target if it has one (with arg when it takes a
		/// parameter); a routine it returns on a MonoBehaviour is started as a coroutine.
		/// Exceptions are printed, as Unity does. False when there is no such method.
		/// </summary>
		internal static bool CallMethod(object target, string name, object arg = null)
		{
			MethodInfo m = MethodFor(target.GetType(), name, arg);
			if (m == null) return false;
			Invoke(target, m, arg);
			return true;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo[] all = Methods(mb.GetType(), name);
			foreach (MethodInfo m in all)
			{
				if (m.GetParameters().Length != 0) continue;
				Invoke(mb, m, null);
				return;
			}
		}

		static void Invoke(object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return;
			}
			catch (ArgumentException e)
			{
				LogException(e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null && !mb.m_Destroyed) Coroutines.Start(mb, routine);
		}

		internal static void LogException(Exception e)
		{
			Host.Output(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		/// <summary>
		/// The message to every behaviour of an active object; true when one had the method.
		/// </summary>
		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour mb in Behaviours(go))
			{
				if (mb.m_Destroyed) continue;
				MethodInfo m = MethodFor(mb.GetType(), name, value);
				if (m == null) continue;
				received = true;
				Invoke(mb, m, value);
			}
			return received;
		}

		/// <summary>
		/// The message to every woken behaviour of an active live object (application events).
		/// </summary>
		internal static void SendToAll(string name, object arg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) continue;
				MethodInfo m = MethodFor(mb.GetType(), name, arg);
				if (m != null) Invoke(mb, m, arg);
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				var due = new List<Object>();
				for (int i = 0; i < s_Destroys.Count; i++)
				{
					if (s_Destroys[i].Value > Time.time) continue;
					due.Add(s_Destroys[i].Key);
					s_Destroys.RemoveAt(i);
					i--;
				}
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj) || obj.m_Destroying) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = Subtree(go, true);
			foreach (GameObject g in all) g.m_Destroying = true;
			if (!go.m_Template)
			{
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in Behaviours(g)) Disable(mb);
				foreach (GameObject g in all)
				{
					foreach (MonoBehaviour mb in Behaviours(g))
					{
						Coroutines.StopAll(mb);
						if (mb.m_Awoken && !mb.m_Destroying)
						{
							mb.m_Destroying = true;
							Call(mb, "OnDestroy");
						}
					}
				}
			}
			Transform parent = go.m_Transform.m_Parent;
			if (parent != null) parent.m_Children.Remove(go.m_Transform);
			go.m_Transform.m_Parent = null;
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						Coroutines.StopAll(mb);
						s_Behaviours.Remove(mb);
					}
				}
				s_Objects.Remove(g);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			c.m_Destroying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			GameObject go = c.m_GameObject;
			if (mb != null && go != null && !go.m_Template)
			{
				Disable(mb);
				Coroutines.StopAll(mb);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
				Coroutines.StopAll(mb);
				s_Behaviours.Remove(mb);
			}
			if (go != null) go.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		// ---- scenes ----

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			s_PendingLoad = name;
			if (op != null) s_PendingOps.Add(op);
		}

		/// <summary>
		/// Destroys every root not kept by DontDestroyOnLoad, runs the scene's builder, then wakes
		/// every behaviour it made (Awake/OnEnable; Start before its first Update).
		/// </summary>
		internal static void LoadScene(string name)
		{
			Action build;
			if (name == null || !s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
			s_SceneName = name;
			List<MonoBehaviour> outer = s_SceneBuild;
			var made = new List<MonoBehaviour>();
			s_SceneBuild = made;
			try
			{
				build();
			}
			finally
			{
				s_SceneBuild = outer;
				foreach (MonoBehaviour mb in made) mb.m_WakePending = false;
			}
			foreach (MonoBehaviour mb in made) Wake(mb);
		}

		// ---- frame ----

		/// <summary>
		/// One frame: time; Start for new behaviours; fixed steps (FixedUpdate, physics); Update;
		/// coroutines; LateUpdate; deferred destroys; a pending quit or scene load.
		/// </summary>
		internal static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			while (Time.NextFixedStep())
			{
				CallAll("FixedUpdate");
				PhysicsWorld.Step(Time.fixedDeltaTime);
				Time.EndFixedStep();
				RunStarts();
			}
			RunStarts();
			CallAll("Update");
			Coroutines.Run();
			CallAll("LateUpdate");
			ProcessDestroys();
			if (s_QuitPending)
			{
				s_QuitPending = false;
				Host.Quit();
			}
			if (s_PendingLoad != null)
			{
				string name = s_PendingLoad;
				s_PendingLoad = null;
				var ops = new List<AsyncOperation>(s_PendingOps);
				s_PendingOps.Clear();
				LoadScene(name);
				foreach (AsyncOperation op in ops) op.m_Done = true;
			}
			Input.EndFrame();
		}

		static void RunStarts()
		{
			// Behaviours made by a Start get theirs in the same pass.
			for (int round = 0; round < 100 && s_StartQueue.Count > 0; round++)
			{
				MonoBehaviour[] batch = s_StartQueue.ToArray();
				s_StartQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed) continue;
					mb.m_Started = true;
					Call(mb, "Start");
				}
			}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed) continue;
				Call(mb, name);
			}
		}

		/// <summary>
		/// Every object gone at once (DontDestroyOnLoad ones too), nothing pending.
		/// </summary>
		internal static void Reset()
		{
			// OnDestroy code may make new objects (singletons); those go too.
			for (int round = 0; round < 5 && s_Objects.Count > 0; round++)
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			}
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_AssetDepth = 0;
			s_Destroys.Clear();
			Coroutines.Clear();
			s_PendingLoad = null;
			s_PendingOps.Clear();
			s_QuitPending = false;
			s_SceneName = "";
		}
	}
}
