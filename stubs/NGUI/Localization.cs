// Replaces NGUI's Localization: the texts of the current language, read from the language files under Resources/Localization.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A language file is a TextAsset named after its language whose lines read "key = value"
/// (blank lines, lines starting with // and lines without '=' are skipped; "\n" in a value is a
/// line break). The chosen language is kept in PlayerPrefs under "Language".
/// </summary>
public class Localization : MonoBehaviour
{
	const string PrefsKey = "Language";
	const string Folder = "Localization";

	static Localization mInstance;

	/// <summary>
	/// The live Localization; when none exists one is made on an object of its own, kept across
	/// scene loads.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;

				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			mInstance.Init();
			return mInstance;
		}
	}

	/// <summary>
	/// The language used when PlayerPrefs holds none.
	/// </summary>
	public string startingLanguage = "English";

	/// <summary>
	/// The language files to choose from; when left empty, every file under
	/// Resources/Localization, in name order.
	/// </summary>
	public TextAsset[] languages;

	[System.NonSerialized] Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	[System.NonSerialized] string mLanguage;
	[System.NonSerialized] bool mInitDone = false;

	/// <summary>
	/// The first Localization stays for the whole run; any later one removes its object.
	/// </summary>
	protected void Awake ()
	{
		if (mInstance == null || mInstance == this)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	protected void OnDestroy ()
	{
		if (mInstance == this) mInstance = null;
	}

	/// <summary>
	/// The name of the loaded language file. Setting another name loads it (from languages, else
	/// Resources/Localization/name), keeps the choice in PlayerPrefs and sends OnLocalize(this)
	/// to every live object; a name with no file changes nothing.
	/// </summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (string.IsNullOrEmpty(value) || value == mLanguage) return;

			TextAsset asset = null;
			if (languages != null) asset = languages.FirstOrDefault(l => l != null && l.name == value);
			if (asset == null) asset = Resources.Load<TextAsset>(Folder + "/" + value);
			if (asset == null) return;

			bool changed = mLanguage != null;
			mDictionary = Parse(asset.text);
			mLanguage = value;
			PlayerPrefs.SetString(PrefsKey, value);

			if (changed) Broadcast();
		}
	}

	/// <summary>
	/// The text of key in the current language, or the key itself when it has none.
	/// </summary>
	public string Get (string key)
	{
		string val;
		if (key != null && mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	/// <summary>
	/// Whether the current language has a text for key.
	/// </summary>
	public bool Exists (string key)
	{
		return key != null && mDictionary.ContainsKey(key);
	}

	/// <summary>
	/// Picks the languages and the language once: the saved one, else startingLanguage, else the
	/// first of languages.
	/// </summary>
	void Init ()
	{
		if (mInitDone) return;
		mInitDone = true;

		if (languages == null || languages.Length == 0)
		{
			languages = Resources.LoadAll<TextAsset>(Folder).OrderBy(l => l.name, System.StringComparer.Ordinal).ToArray();
		}

		currentLanguage = PlayerPrefs.GetString(PrefsKey, startingLanguage);
		if (mLanguage == null) currentLanguage = startingLanguage;
		if (mLanguage == null && languages.Length > 0 && languages[0] != null) currentLanguage = languages[0].name;
	}

	static Dictionary<string, string> Parse (string text)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (text == null) return dict;

		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;

			int eq = line.IndexOf('=');
			if (eq < 0) continue;

			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}

	/// <summary>
	/// OnLocalize goes to each live active object once (to every behaviour on it).
	/// </summary>
	void Broadcast ()
	{
		HashSet<GameObject> done = new HashSet<GameObject>();

		foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null && done.Add(mb.gameObject))
			{
				mb.gameObject.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
