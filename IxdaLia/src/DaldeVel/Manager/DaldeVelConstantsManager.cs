/*
 * Loads every TextAsset under the Resources folder "Constants" once, parses each from JSON into a
 * hashtable, and stores it keyed by asset name in one lazily created shared instance. Lookups join
 * a file name and a dotted key into a single path and pass it to the hashtable's GetElement or
 * ContainsElement extensions. The vector and color readers repeat that lookup once per component.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using DaldeVel.JSONParser;

namespace DaldeVel.Manager {
	public class DaldeVelConstantsManager {
		private static DaldeVelConstantsManager singleton;

		private Hashtable		data;

		/// <summary>
		/// All loading happens here, so the first access to Singleton pays for reading and parsing
		/// every constants file.
		/// </summary>
		public DaldeVelConstantsManager() {
			data = new Hashtable();

			//Load constants.
			Object[] objs = Resources.LoadAll("Constants", typeof(TextAsset));
			foreach (TextAsset map in objs) {
				// Assets that share a name write to the same key, so the one enumerated last
				// replaces the earlier ones.
				data[map.name] = map.text.hashtableFromJson();
			}
		}

		/// <summary>
		/// Returns the singleton object.
		/// </summary>
		public static DaldeVelConstantsManager Singleton {
			get {
				if (singleton == null) {
					singleton = new DaldeVelConstantsManager();
				}
				return singleton;
			}
		}

		public Hashtable Data {
			get { return data; }
			set { data = value; }
		}

		public float Width {
			// This is the screen aspect ratio doubled: at 1920x1080 it gives 1920 * 2 / 1080 ≈
			// 3.56.
			get { return Screen.width * 2f / Screen.height; }
		}

		public float Height {
			get { return GetElement<float>("balancing", "general.height"); }
		}

		/// <summary>
		/// Gets the element.
		/// </summary>
		/// <returns>The element.</returns>
		/// <param name="file">File.</param>
		/// <param name="key">Key.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T GetElement<T>(string file, string key = "") {
			// For example, ("balancing", "general.height") gives "balancing.general.height". An
			// empty key means the whole file entry is read.
			string path = string.Format("{0}.{1}", file, key);
			if (key.Equals(string.Empty)) {
				path = file;
			}
			return data.GetElement<T>(path);
		}

		/// <summary>
		/// Contains the specified file and key.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="key">Key.</param>
		public bool Contains(string file, string key = "") {
			string path = string.Format("{0}.{1}", file, key);
			if (key.Equals(string.Empty)) {
				path = file;
			}
			return data.ContainsElement(path);
		}

		/// <summary>
		/// Reads the three floats stored under key.x, key.y and key.z.
		/// </summary>
		public Vector3 GetVector(string file, string key) {
			float x = GetElement<float>(file, key + ".x");
			float y = GetElement<float>(file, key + ".y");
			float z = GetElement<float>(file, key + ".z");


			return new Vector3(x, y, z);

		}

		public Color GetColor(string file, string key) {
			float r = GetElement<float>(file, key + ".r");
			float g = GetElement<float>(file, key + ".g");
			float b = GetElement<float>(file, key + ".b");

			// This three-argument Color constructor sets alpha to 1.
			return new Color(r, g, b);
		}
	}
}
