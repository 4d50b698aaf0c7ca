// Stand-in for the Unity engine: the host's side of it (frame loop, scenes, prefabs, assets, input, pause, quit, reset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Hosting
{
	/// <summary>
	/// What the program running the game does in Unity's place. Not part of Unity's API.
	/// </summary>
	public static class Host
	{
		static string s_ResourcesRoot;
		static Action<string> s_Output = Console.WriteLine;
		static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		static readonly List<string> s_Paths = new List<string>();
		static bool s_Quit;

		/// <summary>
		/// The folder Resources.Load reads: the IXDALIA_RESOURCES setting, else the first
		/// "IxdaLia/Resources" found walking up from the current folder or the program's folder.
		/// </summary>
		public static string ResourcesRoot
		{
			get
			{
				if (s_ResourcesRoot == null) s_ResourcesRoot = FindResourcesRoot();
				return s_ResourcesRoot;
			}
		}

		static string FindResourcesRoot()
		{
			string env = Environment.GetEnvironmentVariable("IXDALIA_RESOURCES");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "IxdaLia", "Resources");
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "IxdaLia", "Resources");
		}

		/// <summary>
		/// Where every line the engine stand-ins print goes (Console.WriteLine by default).
		/// </summary>
		public static Action<string> Output
		{
			get { return s_Output; }
			set { s_Output = value ?? (s => { }); }
		}

		// ---- scenes ----

		/// <summary>
		/// The builder Application.LoadLevel(name) runs.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			Engine.s_Scenes[name] = build;
		}

		/// <summary>
		/// Loads the scene now: destroys every root not kept by DontDestroyOnLoad, runs the builder,
		/// then wakes what it made (Awake/OnEnable; Start before the first Update).
		/// </summary>
		public static void LoadScene(string name)
		{
			Engine.LoadScene(name);
		}

		public static string SceneName { get { return Engine.s_SceneName; } }

		// ---- prefabs and assets ----

		/// <summary>
		/// A prefab built on first use as a template (not live: no lifecycle, not found by Find or
		/// FindObjectsOfType); Resources.Load(path) returns it, Instantiate makes live copies.
		/// </summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_PrefabBuilders[path] = build;
			s_Prefabs.Remove(path);
			AddPath(path);
		}

		/// <summary>
		/// The template of a registered prefab (built now if it was not yet).
		/// </summary>
		public static GameObject Prefab(string path)
		{
			GameObject prefab;
			if (s_Prefabs.TryGetValue(path, out prefab)) return prefab;
			Func<GameObject> build;
			if (!s_PrefabBuilders.TryGetValue(path, out build))
				throw new ArgumentException("No prefab registered at " + path);
			Engine.s_AssetDepth++;
			try
			{
				prefab = build();
			}
			finally
			{
				Engine.s_AssetDepth--;
			}
			if (prefab == null) throw new InvalidOperationException("The prefab builder for " + path + " returned null");
			s_Prefabs[path] = prefab;
			return prefab;
		}

		/// <summary>
		/// An asset (placeholder art and the like) Resources.Load(path) returns.
		/// </summary>
		public static void RegisterAsset(string path, Object asset)
		{
			s_Assets[path] = asset;
			AddPath(path);
		}

		static void AddPath(string path)
		{
			if (!s_Paths.Contains(path)) s_Paths.Add(path);
		}

		/// <summary>
		/// The registered prefab (its template) or asset at that path, or null.
		/// </summary>
		internal static Object FindRegistered(string path)
		{
			if (path == null) return null;
			if (s_PrefabBuilders.ContainsKey(path)) return Prefab(path);
			Object asset;
			return s_Assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>
		/// Every registered prefab and asset path, in registration order.
		/// </summary>
		internal static IEnumerable<string> RegisteredPaths { get { return s_Paths.ToArray(); } }

		// ---- frames ----

		/// <summary>
		/// One frame: 1/60 s of real time, game time scaled by Time.timeScale; fixed steps of 0.02 s
		/// game time (FixedUpdate, then physics); Start for new behaviours; Update; coroutines;
		/// LateUpdate; deferred destroys; a pending quit or scene load.
		/// </summary>
		public static void Frame()
		{
			Engine.Frame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Engine.Frame();
		}

		// ---- input ----

		/// <summary>
		/// Fingers held on the screen (Input.touchCount).
		/// </summary>
		public static void SetTouchCount(int n)
		{
			Input.touchCount = n;
		}

		/// <summary>
		/// Input.GetButtonDown("Fire1") is true during the next frame.
		/// </summary>
		public static void Tap()
		{
			Input.Tap();
		}

		/// <summary>
		/// Input.GetKeyDown(key) is true during the next frame, GetKeyUp(key) the frame after.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			Input.PressKey(key);
		}

		// ---- application ----

		/// <summary>
		/// OnApplicationPause(paused) to every live behaviour (with OnApplicationFocus(!paused):
		/// before it when pausing, after it when resuming).
		/// </summary>
		public static void ApplicationPause(bool paused)
		{
			if (paused) Engine.SendToAll("OnApplicationFocus", false);
			Engine.SendToAll("OnApplicationPause", paused);
			if (!paused) Engine.SendToAll("OnApplicationFocus", true);
		}

		/// <summary>
		/// OnApplicationQuit to every live behaviour, then PlayerPrefs.Save(). Once until Reset.
		/// </summary>
		public static void Quit()
		{
			if (s_Quit) return;
			s_Quit = true;
			Engine.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// True once the game called Application.Quit (or Quit was called).
		/// </summary>
		public static bool QuitRequested { get { return s_Quit; } }

		/// <summary>
		/// For tests: every object destroyed at once (DontDestroyOnLoad ones too), pending loads
		/// dropped, Time, Random and input back to their start, PlayerPrefs read again from disk,
		/// loaded resources and built prefab templates forgotten. Registrations stay.
		/// </summary>
		public static void Reset()
		{
			Engine.Reset();
			s_Prefabs.Clear();
			s_Quit = false;
			Time.Reset();
			Random.Reset();
			Input.Reset();
			PhysicsWorld.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
		}
	}
}
