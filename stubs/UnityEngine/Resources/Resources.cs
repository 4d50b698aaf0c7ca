// Stand-in for the Unity engine: Resources, loading assets by path from the Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Resources
	{
		// Extensions that load as TextAsset, in order of preference when several files share a path.
		static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };

		// Loaded file assets by path: one instance per path (a TextAsset and a ScriptableObject may
		// both come from the same .json file).
		static readonly Dictionary<string, List<Object>> loaded = new Dictionary<string, List<Object>>();

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = Normalize(path);
			if (path.Length == 0)
				return null;

			// Host-registered prefabs and assets win over files.
			Object registered = Host.FindRegistered(path);
			if (registered != null)
				return AsType(registered, type);

			// A file loads as a ScriptableObject when one is asked for, as a TextAsset otherwise.
			bool scriptable = typeof(ScriptableObject).IsAssignableFrom(type);
			List<Object> list;
			if (loaded.TryGetValue(path, out list))
			{
				list.RemoveAll(o => o == null);
				foreach (Object o in list)
					if (type.IsInstanceOfType(o) && (o is ScriptableObject) == scriptable)
						return o;
			}

			string file = FindFile(path);
			return file != null ? LoadFile(path, file, type) : null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = Normalize(path);
			var found = new List<Object>();
			var seen = new HashSet<string>();

			string prefix = path.Length == 0 ? "" : path + "/";
			foreach (string registered in Host.RegisteredPaths)
			{
				if (!registered.StartsWith(prefix, StringComparison.Ordinal))
					continue;
				Object o = Load(registered, type);
				if (o != null && seen.Add(registered))
					found.Add(o);
			}

			string dir = FindDirectory(path);
			if (dir != null)
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					string rel = Path.GetRelativePath(Host.ResourcesRoot, file).Replace('\\', '/');
					string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					if (!seen.Add(assetPath))
						continue;
					Object o = Load(assetPath, type);
					if (o != null)
						found.Add(o);
				}
			}

			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])LoadAll(path, typeof(T));
		}

		/// <summary>
		/// Every object of the type: the live ones and the assets loaded so far.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var found = new List<Object>(Object.FindObjectsOfType(type));
			foreach (List<Object> list in loaded.Values)
				foreach (Object o in list)
					if (o != null && type.IsInstanceOfType(o) && !found.Contains(o))
						found.Add(o);

			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		/// <summary>
		/// Forgets the loaded file assets, so the next load reads the files again (Host.Reset).
		/// </summary>
		internal static void Reset()
		{
			loaded.Clear();
		}

		// A registered prefab answers for itself or for one of its components.
		static Object AsType(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset))
				return asset;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return null;
		}

		static Object LoadFile(string path, string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);

			if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && !type.IsAbstract)
			{
				if (!file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
					return null;
				ScriptableObject so = SerializedJson.CreateScriptableObject(type);
				so.name = name;
				// Registered before its fields load, so assets that refer back to it get this one.
				Remember(path, so);
				try
				{
					SerializedJson.Fill(so, File.ReadAllText(file));
				}
				catch (Exception e) when (e is InvalidDataException || e is System.Text.Json.JsonException)
				{
					loaded[path].Remove(so);
					throw new InvalidDataException("Resources \"" + path + "\" as " + type.Name + ": " + e.Message, e);
				}
				SerializedJson.CallOnEnable(so);
				return so;
			}

			if (!type.IsAssignableFrom(typeof(TextAsset)))
				return null;
			if (!textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return null;
			var asset = new TextAsset(name, File.ReadAllText(file));
			Remember(path, asset);
			return asset;
		}

		static void Remember(string path, Object asset)
		{
			List<Object> list;
			if (!loaded.TryGetValue(path, out list))
				loaded[path] = list = new List<Object>();
			list.Add(asset);
		}

		static string Normalize(string path)
		{
			if (path == null)
				return "";
			return path.Replace('\\', '/').Trim().Trim('/');
		}

		// The file for an asset path: the name without extension, exact case first, then any case.
		static string FindFile(string path)
		{
			string root = Host.ResourcesRoot;
			if (string.IsNullOrEmpty(root))
				return null;
			int slash = path.LastIndexOf('/');
			string dir = FindDirectory(slash < 0 ? "" : path.Substring(0, slash));
			if (dir == null)
				return null;
			string fileName = path.Substring(slash + 1);

			string[] files = Directory.GetFiles(dir);
			foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
			{
				string[] matches = files.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), fileName, cmp)).ToArray();
				if (matches.Length == 0)
					continue;
				foreach (string ext in textExtensions)
					foreach (string m in matches)
						if (string.Equals(Path.GetExtension(m), ext, StringComparison.OrdinalIgnoreCase))
							return m;
				return matches.OrderBy(f => f, StringComparer.Ordinal).First();
			}
			return null;
		}

		static string FindDirectory(string path)
		{
			string dir = Host.ResourcesRoot;
			if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
				return null;
			if (path.Length == 0)
				return dir;
			foreach (string part in path.Split('/'))
			{
				string exact = Path.Combine(dir, part);
				if (Directory.Exists(exact))
				{
					dir = exact;
					continue;
				}
				string any = Directory.GetDirectories(dir)
					.FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (any == null)
					return null;
				dir = any;
			}
			return dir;
		}
	}
}
