/*
 * Per-language string table kept on a persistent GameObject. Instance creates that object on first
 * access with one component per array slot; Dynamic sets that component's language from
 * ConfigManager on every access. Assigning a new language clears the table and loads a zipped
 * dictionary from DownloadDataManager under a name built from the type and language. Get looks
 * keys up in upper case and falls back to the key itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeLocalization : MonoBehaviour
{
    public enum LocalizationType
    {
        Dynamic = 0,
        Count = 1,
    }

    public LocalizationType LocalType;
    private static GameObject _object;
    private static LeLocalization _mInstance;

    private string _mLanguage;
    private Dictionary<string, string> _mDictionary = new Dictionary<string, string>();

    /// <summary>
    /// Its length of 1 matches Count, and slot i is given LocalizationType i, so slot 0 is Dynamic.
    /// </summary>
    private static LeLocalization[] _instance = null;
    public static LeLocalization Dynamic
    {
        get
        {
            // Reassigning on each access reloads only when the configured language differs from
            // the current one, or after a failed load has reset it to null.
            LeLocalization.Instance[0].CurrentLanguage = ConfigManager.Instance.languages;
            return LeLocalization.Instance[0];
        }
    }

    public static LeLocalization[] Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("__LeLocalization");
                _instance = new LeLocalization[1];
                for (int i = 0; i < _instance.Length; i++)
                {
                    // AddComponent runs OnEnable at once, which registers go as the owning object
                    // and marks it DontDestroyOnLoad.
                    _instance[i] = go.AddComponent<LeLocalization>();
                    _instance[i].LocalType = (LocalizationType)i;
                }
            }
            return _instance;
        }
    }

    private static bool SetInstance(GameObject instObj)
    {
        // Returns true when no object is registered yet or the same object registers again; any
        // other object is refused and destroyed by OnEnable.
        if (_object != null && _object != instObj)
        {
            return false;
        }
        _object = instObj;
        return true;
    }

    void OnEnable()
    {
        if (SetInstance(gameObject))
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public static void Init()
    {
        // Reading Instance creates the component and its GameObject if they do not exist yet.
        if (Instance == null)
        {
            DebugLog.Log("WTF!");
        }
    }

    public string CurrentLanguage
    {
        get
        {
            return _mLanguage;
        }

        set
        {
            // An equal value, such as setting the same language twice, changes nothing and
            // triggers no reload.
            if (_mLanguage != value)
            {
                _mLanguage = value;
                _mDictionary.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    // Load assigns a new dictionary only when it reaches ReadDictionary; on its
                    // early returns the reference stays the same, which is how failure is detected
                    // here.
                    Dictionary<string, string> previous = _mDictionary;
                    this.Load(_mLanguage);
                    if (_mDictionary == previous)
                    {
                        // Nothing was loaded; forget the language so a later access retries.
                        _mLanguage = null;
                    }
                }
            }
        }
    }
    void Load(string language)
    {
        // Localization can be loaded only after CharacterDefineData reports it has finished
        // loading.
        if (!CharacterDefineData.Instance.IsLoadComplete())
        {
            UnityEngine.Debug.LogError("Can't load dynamic while data update has not finished yet.");
            return;
        }

        // With LocalType Dynamic and language "EN" the path is "localization_dynamic_en".
        string path = "localization_" + LocalType.ToString().ToLower() + "_" + language.ToLower();

        UnityEngine.Debug.Log("try to load dynamic languages from path:" + path);
        byte[] bytesData = null;
        bytesData = DownloadDataManager.Instance.GetData(path);
        if (bytesData == null)
        {
            UnityEngine.Debug.LogWarning("Can't load localization from path:" + path);
            return;
        }

        // If unzipping fails, UnZipBytes returns the raw bytes, which are then read as they are.
        byte[] buff = FillZipTool.UnZipBytes(bytesData);
        ByteReader reader = new ByteReader(buff);
        _mDictionary = reader.ReadDictionary();
    }

    // Localize the specified value.

    public string Get(string key)
    {
        string data;

        // Keys are upper-cased before lookup, so "hello" finds the entry "HELLO"; a missing key
        // returns the key in its original case, and a null key throws.
        return _mDictionary.TryGetValue(key.ToUpper(), out data) ? data : key;
    }
}
