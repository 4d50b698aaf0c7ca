// Stand-in for the Unity engine: PlayerPrefs, kept in "PlayerPrefs.json" in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Each key holds an int or a string. Read from the file on first use, written on
	/// Save(). The file is a JSON object: { "key": {"int": 5}, "other": {"string": "text"} }.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";

		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = Read();
				return values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static void Save()
		{
			if (values == null)
				return;
			string dir = Application.persistentDataPath;
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, FileName);

			var buffer = new MemoryStream();
			using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> kv in values)
				{
					w.WriteStartObject(kv.Key);
					if (kv.Value is int)
						w.WriteNumber("int", (int)kv.Value);
					else
						w.WriteString("string", (string)kv.Value);
					w.WriteEndObject();
				}
				w.WriteEndObject();
			}

			// Written aside and moved over, so a crash never leaves half a file.
			string temp = file + ".tmp";
			File.WriteAllBytes(temp, buffer.ToArray());
			File.Move(temp, file, true);
		}

		/// <summary>
		/// Drops what is in memory; the next use reads the file again (Host.Reset).
		/// </summary>
		internal static void Reload()
		{
			values = null;
		}

		static Dictionary<string, object> Read()
		{
			var read = new Dictionary<string, object>();
			string file = Path.Combine(Application.persistentDataPath, FileName);
			if (!File.Exists(file))
				return read;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file, Encoding.UTF8)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						JsonElement v;
						if (p.Value.ValueKind != JsonValueKind.Object)
							continue;
						if (p.Value.TryGetProperty("int", out v) && v.ValueKind == JsonValueKind.Number)
							read[p.Name] = v.GetInt32();
						else if (p.Value.TryGetProperty("string", out v) && v.ValueKind == JsonValueKind.String)
							read[p.Name] = v.GetString();
					}
				}
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				// An unreadable file counts as empty, as Unity does with damaged prefs.
				UnityEngine.Hosting.Host.Output("PlayerPrefs: " + file + " is not readable: " + e.Message);
			}
			return read;
		}
	}
}
