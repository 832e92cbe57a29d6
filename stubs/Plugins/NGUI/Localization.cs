// NGUI stand-in: Localization, the text of the current language file (a Resources text asset of "key = value" lines).
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization sInstance;

	public static Localization instance
	{
		get { return sInstance ?? (sInstance = new Localization()); }
	}

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>Setting it loads Resources/&lt;name&gt;; without that file every key stands for itself.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load(value) as TextAsset;
			mDictionary = asset != null ? new ByteReader(asset).ReadDictionary() : new Dictionary<string, string>();
		}
	}

	public string Get(string key)
	{
		string val;
		if (key == null) return null;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
