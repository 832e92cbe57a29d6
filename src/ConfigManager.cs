/*
 * A MonoBehaviour singleton holding client settings: server address selection, version strings,
 * debug switches, a device quality level and a time-of-day scene with its tint colours. Instance
 * finds or creates a GameObject named __ConfigManager, while Awake and OnEnable both register
 * through SetInstance, destroy any second copy and keep the first across scene loads. Server URLs
 * come from SelServerIp and SelServerPort when bUseServerList is set, otherwise from IPDictionary
 * and the static Port. Until CheckTimeScene runs, the scene getters report the Day default.
 */
using System.Collections.Generic;
using Storage;
using UnityEngine;

public class ConfigManager : MonoBehaviour
{
    /// <summary>
    /// 60秒
    /// </summary>
    public const int BackFromPasuedReloadTimeInMs = 60000;
    /// <summary>
    /// 2分鐘
    /// </summary>
    public const int BackFromIAPBuyReloadTimeInMs = 120000;
    /// <summary>
    /// Placeholder {0} takes the host and {1} the port, filled in by ServerUrl.
    /// </summary>
    public const string URLFormatString = "http://{0}:{1}/rttds_gameserver/process";
    public static string VersionNumber = "1.2.1";
    public string languages = "chs";
    public static string Port = "81";
    public bool bUseServerList;
    public ServerList ServerType;
    public static bool UseFakeStore = false;
    public static bool CanSwitchLeAccount = true;
    public static bool ShowQuilityLow = false;
    public static bool DisableShop = false;
    public static bool ShowVersionNumber = false;
    /// <summary>
    /// Built once during static initialisation from VersionNumber, a fixed tag and Port; those
    /// fields are declared earlier, so they are already set, but later changes to Port or
    /// VersionNumber do not update this string.
    /// </summary>
    public static string DevVersion = "v" + VersionNumber + "_130822f_" + Port;
    public QualityLevel DebugQuality;
    /// <summary>
    /// Filled lazily by CheckQuality on the first QualitySetting read; hasQualityChecked makes that
    /// check run only once.
    /// </summary>
    QualityLevel _qualityLevel;
    bool hasQualityChecked = false;
    public TimeScene DebugScene;
    TimeScene _nowScene;
    public bool enableMusic;
    public bool enableSFX;
    public bool ResetRMS;
    public bool FreeBuild;
    public bool DebugGameEventHelp;
    public bool DebugEvent;
    public static bool EnableFakeRobot = true;
    public int LightScale = 4;
    private DebugFilter[] debugFilter = new DebugFilter[] { DebugFilter.all, DebugFilter.ui, DebugFilter.gameplay, DebugFilter.msg };
    /// <summary>
    /// ServerType must be a key here when bUseServerList is false, because ServerUrl and ServerIp
    /// use the indexer, which throws KeyNotFoundException for a missing key.
    /// </summary>
    public static Dictionary<ServerList, string> IPDictionary = new Dictionary<ServerList, string>()
    {
        {ServerList.Internel, "192.168.1.121"},
        {ServerList.Public, "203.0.113.1"},
        {ServerList.PublicTemp, "203.0.113.2"},
        {ServerList.BELVETO, "192.168.1.119"},
        {ServerList.Official, "203.0.113.3"},
        {ServerList.Luffy, "203.0.113.4"},
        {ServerList.DevTest, "192.168.1.159"},
        {ServerList.Test, "203.0.113.5"}
    };

    /// <summary>
    /// Evaluated once when the class is first used, so it reflects the screen size at that moment;
    /// at 1136x640 it is 1136 - 960 = 176, and at 960x640 it is 0.
    /// </summary>
    public static float DifferiPadWidth = ConfigManager.ScreenAdjustedWidth - 960;

    public enum QualityLevel
    {
        High,
        Medium,
        Low
    }

    /// <summary>
    /// QualityLevel.Low is set only on Android devices reporting 512 MB of memory or less; every
    /// other device keeps the default High, the first enum member, and DebugQuality is not
    /// consulted here.
    /// </summary>
    public QualityLevel QualitySetting
    {
        get
        {
            if (!hasQualityChecked)
            {
                CheckQuality();
            }
            return _qualityLevel;
        }
    }

    private void CheckQuality()
    {
        if (hasQualityChecked)
            return;
        if (Application.platform == RuntimePlatform.Android
            && SystemInfo.systemMemorySize <= 512) _qualityLevel = QualityLevel.Low;
        hasQualityChecked = true;
    }
    /// <summary>
    /// Channel values are divided by 255 because Unity Color components range from 0 to 1; for
    /// example, 218.0f / 255 is about 0.855.
    /// </summary>
    Color DayColor = Color.white;
    Color NightfallColor = new Color(1, 218.0f / 255, 156.0f / 255);
    Color NightColor = new Color(131.0f / 255, 162.0f / 255, 247.0f / 255);
    Color MidnightColor = new Color(147.0f / 255, 156.0f / 255, 1);
    Color DawnColor = new Color(190.0f / 255, 214.0f / 255, 1);
    Color NightfallColorSoldier = new Color(255.0f / 255, 236.0f / 255, 211.0f / 255);
    Color NightColorSoldier = new Color(169.0f / 255, 182.0f / 255, 249.0f / 255);
    Color MidnightColorSoldier = new Color(203.0f / 255, 217.0f / 255, 1);
    Color DawnColorSoldier = new Color(255.0f / 255, 223.0f / 255, 235.0f / 255);
    /// <summary>
    /// Overrides all five scene tints, including Day, so NowSceneColor returns c whatever the
    /// current scene is.
    /// </summary>
    public void SetSceneColor(Color c)
    {
        DayColor = c;
        NightColor = c;
        DawnColor = c;
        NightfallColor = c;
        MidnightColor = c;
    }

    /// <summary>
    /// Only the four soldier tints change; soldiers in the Day scene still use DayColor, which
    /// SetSceneColor controls.
    /// </summary>
    public void SetSceneSoldierColor(Color c)
    {
        NightColorSoldier = c;
        DawnColorSoldier = c;
        NightfallColorSoldier = c;
        MidnightColorSoldier = c;

    }

    /// <summary>
    /// Midnight maps to "night" as well, so callers cannot tell Night from Midnight through this
    /// string.
    /// </summary>
    public string nowSceneTime
    {
        get
        {
            switch (_nowScene)
            {
                case TimeScene.Day:
                    return "day";
                case TimeScene.Dawn:
                    return "dawn";
                case TimeScene.Nightfall:
                    return "nightfall";
                case TimeScene.Night:
                    return "night";
                case TimeScene.Midnight:
                    return "night";
                default:
                    return "day";
            }
        }
    }

    public Color NowSceneColor
    {
        get
        {
            switch (_nowScene)
            {
                case TimeScene.Day:
                    return DayColor;
                case TimeScene.Dawn:
                    return DawnColor;
                case TimeScene.Nightfall:
                    return NightfallColor;
                case TimeScene.Night:
                    return NightColor;
                case TimeScene.Midnight:
                    return MidnightColor;
                default:
                    return DayColor;
            }
        }
    }

    /// <summary>
    /// The Day case and the default return the shared DayColor, since there is no separate day
    /// colour for soldiers.
    /// </summary>
    public Color NowSceneColorSoldier
    {
        get
        {
            switch (_nowScene)
            {
                case TimeScene.Day:
                    return DayColor;
                case TimeScene.Dawn:
                    return DawnColorSoldier;
                case TimeScene.Nightfall:
                    return NightfallColorSoldier;
                case TimeScene.Night:
                    return NightColorSoldier;
                case TimeScene.Midnight:
                    return MidnightColorSoldier;
                default:
                    return DayColor;
            }
        }
    }

    public TimeScene NowScene
    {
        get
        {
            return _nowScene;
        }
    }

    public enum TimeScene
    {
        Day,
        Night,
        Nightfall,
        Midnight,
        Dawn,
    }

    /// <summary>
    /// Reads the local clock: 8–15 is Day, 16–19 Nightfall, 20–21 Night and 4–7 Dawn. The remaining
    /// hours, 22–23 and 0–3, fall to the else branch and also give Night, so this method never
    /// selects Midnight or Dawn outside 4–7.
    /// </summary>
    public void CheckTimeScene()
    {
        int hour = System.DateTime.Now.Hour;
        if (hour >= 8 && hour < 16)
        {
            _nowScene = TimeScene.Day;
        }
        else if (hour >= 16 && hour < 20)
        {
            _nowScene = TimeScene.Nightfall;
        }
        else if (hour >= 20 && hour < 22)
        {
            _nowScene = TimeScene.Night;
        }
        else if (hour >= 4 && hour < 8)
        {
            _nowScene = TimeScene.Dawn;
        }
        else
        {
            _nowScene = TimeScene.Night;
        }
    }

    /// <summary>
    /// True only in the Windows or macOS editor, never in a player build.
    /// </summary>
    public bool CanSkipTutorialIfEventIsOff
    {
        get
        {
            return (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor);
        }

    }

    public string ServerUrl
    {
        get
        {
            if (bUseServerList)
            {
                string url = string.Format(URLFormatString, SelServerIp, SelServerPort);
                return url;
            }
            else
                return string.Format(URLFormatString, IPDictionary[ServerType], Port);
        }
    }

    public string ServerIp
    {
        get
        {
            if (bUseServerList)
            {
                return SelServerIp;
            }
            else
                return IPDictionary[ServerType];
        }
    }

    /// <summary>
    /// In the non-list path Port is parsed each call; int.Parse throws if Port is changed to a
    /// non-numeric string.
    /// </summary>
    public int ServerPort
    {
        get
        {
            if (bUseServerList)
            {
                return SelServerPort;
            }
            else
                return int.Parse(Port);
        }
    }

    /// <summary>
    /// Reuses ServerIp and ServerPort, so it follows the same bUseServerList switch as ServerUrl.
    /// </summary>
    public string ServerMaintainUrl
    {
        get
        {
            return string.Format("http://{0}:{1}/res/status", ServerIp, ServerPort);
        }
    }

    public string SelServerIp { get; set; }
    public int SelServerPort { get; set; }

    /// <summary>
    /// Scales the aspect ratio to a fixed 640-unit height: 1136x640 gives 1136, and 1024x768 gives
    /// about 853.3.
    /// </summary>
    public static float ScreenAdjustedWidth
    {
        get
        {
            return Screen.width * 1.0f / (Screen.height * 1.0f) * 640.0f;
        }
    }

    public enum ServerList
    {
        Internel,
        Public,
        PublicTemp,
        BELVETO,
        Official,
        Luffy,
        DevTest,
        Test,
        CAOBAO
    }

    static ConfigManager instance = null;

    public void RefreshFilters()
    {

    }

    /// <summary>
    /// If __ConfigManager exists but carries no ConfigManager, GetComponent returns null and
    /// instance stays null, so the next call searches again.
    /// </summary>
    public static ConfigManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("__ConfigManager");
                if (go == null)
                {
                    go = new GameObject("__ConfigManager");
                    instance = go.AddComponent<ConfigManager>();
                }
                else
                {
                    instance = go.GetComponent<ConfigManager>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The first registered component wins; a different one is refused, and registering the same
    /// one again succeeds.
    /// </summary>
    private static bool SetInstance(ConfigManager inst)
    {
        if (instance != null && instance != inst)
            return false;
        instance = inst;
        return true;
    }

    /// <summary>
    /// OnEnable runs after Awake and again on each re-enable; SetInstance still returns true for
    /// the registered copy, so the language, filters and DontDestroyOnLoad are reapplied.
    /// </summary>
    void OnEnable()
    {
        if (!SetInstance(this))
        {
            DestroyImmediate(gameObject);
            return;
        }
        Localization.instance.currentLanguage = languages;
        RefreshFilters();
        DontDestroyOnLoad(gameObject);
    }

    void Awake()
    {
        if (!SetInstance(this))
        {
            DestroyImmediate(gameObject);
            return;
        }
        // ResetRMS is cleared before the saved data is wiped, so the wipe happens once per run
        // even when Awake fires again.
        if (ResetRMS)
        {
            ResetRMS = false;
            PlayerPrefabEx.CleanSavedData();
        }
    }
}
