// Stand-in for NGUI 2.x localization: Localization (key = value language files loaded through Resources) and UILocalize.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the current language. A language is the text asset of that name ("English" is Resources/English.txt):
/// lines "key = value", "//" comments, "\n" in a value for a line break. The choice is kept in PlayerPrefs "Language".
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public string startingLanguage = "English";
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	/// <summary>The one in the scene, or a new one on a "_Localization" object that outlives scene loads.</summary>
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
			return mInstance;
		}
	}

	/// <summary>
	/// Setting it loads that language, writes PlayerPrefs "Language" and sends OnLocalize(this) to every active object;
	/// a language without a file empties the texts and deletes the setting.
	/// </summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			startingLanguage = value;
			TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load(value) as TextAsset;
			if (asset != null) { Load(asset); return; }
			mDictionary.Clear();
			PlayerPrefs.DeleteKey("Language");
		}
	}

	/// <summary>Starts in the language kept in PlayerPrefs, else startingLanguage.</summary>
	void Awake()
	{
		if (mInstance == null || mInstance == this)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
		}
		else Destroy(gameObject);
	}

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	void Load(TextAsset asset)
	{
		mLanguage = asset.name;
		PlayerPrefs.SetString("Language", mLanguage);
		mDictionary = new Dictionary<string, string>();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.StartsWith("//") || eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null) go.BroadcastMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The text of key in the current language, or the key itself when it has none.</summary>
	public static string Localize(string key)
	{
		string val;
		return key != null && instance.mDictionary.TryGetValue(key, out val) ? val : key;
	}

	/// <summary>The maker's static form of Localize.</summary>
	public static string Get(string key) { return Localize(key); }
}

/// <summary>Keeps the UILabel of its object in the current language: the text of key (the label's first text when key is empty).</summary>
public class UILocalize : MonoBehaviour
{
	public string key;
	string mLanguage;
	bool mStarted;

	void Start() { mStarted = true; Localize(); }

	void OnEnable() { if (mStarted) Localize(); }

	void OnLocalize(Localization loc) { if (mLanguage != loc.currentLanguage) Localize(); }

	public void Localize()
	{
		Localization loc = Localization.instance;
		UILabel lbl = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		if (lbl != null) lbl.text = string.IsNullOrEmpty(key) ? "" : Localization.Localize(key);
		mLanguage = loc.currentLanguage;
	}
}
