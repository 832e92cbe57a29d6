/*
 * Serves as the one scene-persistent entry point to the third-party platform layer. The static
 * CurrentPlatform choice drives two things: the numeric id from GetPlatformDefinedInServer, and
 * the PlatformBase object that every instance method forwards to. OnEnable registers the component
 * and keeps one copy alive across scene loads. It destroys any later duplicate and initializes the
 * platform once. Login results come back through LePlatformLoginResult, while ReLogin and
 * ShowQuitGameConfirm handle account loss.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    public enum PlatformTypeDefine
    {
        Apple,
        PP,
        NineOne,
        NineOneAndroid,
        TBT,
        LaoHu,
        LaoHuFSK,
        Qihu360,
        XiaoMi,
        Oppo,
        MM,
        BingXue
    }

    /// <summary>
    /// Explicit numbers keep each member's integer fixed whatever the declaration order.
    /// </summary>
    public enum PlatformDefinedInServer
    {
        EVLEVEX_IOS = 1,
        PP_IOS = 2,
        UC_ANDROID = 3,
        NINE_ONE_IOS = 4,
        TBT = 5,
        LAOHU = 6,
        NINE_ONE_ANDROID = 7,
        QIHOO_ANDROID = 8,
        XIAOMI_ANDROID = 9,
        NEARME_ANDROID = 10,
        EVLEVEX_ANDROID = 11,
        MM_ANDROID = 13,
    }

    /// <summary>
    /// Static, writable and read afresh by every member below, so changing it at runtime changes
    /// the next result; with the default Qihu360, GetPlatformDefinedInServer returns QIHOO_ANDROID,
    /// that is 8.
    /// </summary>
    public static PlatformTypeDefine CurrentPlatform = PlatformTypeDefine.Qihu360;

    /// <summary>
    /// Keeps InitPlatform to one run per component, although OnEnable, which calls Init, fires
    /// again each time the component is re-enabled.
    /// </summary>
    private bool _isInited;

    public static bool IsDebugMode
    {
        get
        {
            // Fixed at true; PlatformNineOneAndroid.InitPlatform passes it to the native init
            // call.
            return true;
        }
    }

    public static bool UsePPPlatForm
    {
        get
        {
            // True only when the player is iPhone and the choice is PP; a PP choice run in the
            // editor yields false.
            return Application.platform == RuntimePlatform.IPhonePlayer && CurrentPlatform == PlatformTypeDefine.PP;
        }
    }

    public static bool ShowThirdPlatformOption
    {
        get
        {
            // False for Apple and MM alone; every other choice, BingXue included, shows the
            // option.
            return CurrentPlatform != PlatformTypeDefine.Apple && CurrentPlatform != PlatformTypeDefine.MM;
        }
    }

    public static PlatformDefinedInServer GetPlatformDefinedInServer()
    {
        // LaoHu and LaoHuFSK share LAOHU (6). BingXue has no server id and throws, as does any
        // integer cast into the enum outside its members.
        switch (CurrentPlatform)
        {
            case PlatformTypeDefine.Apple:
                return PlatformDefinedInServer.EVLEVEX_IOS;
            case PlatformTypeDefine.PP:
                return PlatformDefinedInServer.PP_IOS;
            case PlatformTypeDefine.NineOne:
                return PlatformDefinedInServer.NINE_ONE_IOS;
            case PlatformTypeDefine.TBT:
                return PlatformDefinedInServer.TBT;
            case PlatformTypeDefine.LaoHu:
            case PlatformTypeDefine.LaoHuFSK:
                return PlatformDefinedInServer.LAOHU;
            case PlatformTypeDefine.NineOneAndroid:
                return PlatformDefinedInServer.NINE_ONE_ANDROID;
            case PlatformTypeDefine.Qihu360:
                return PlatformDefinedInServer.QIHOO_ANDROID;
            case PlatformTypeDefine.XiaoMi:
                return PlatformDefinedInServer.XIAOMI_ANDROID;
            case PlatformTypeDefine.Oppo:
                return PlatformDefinedInServer.NEARME_ANDROID;
            case PlatformTypeDefine.MM:
                return PlatformDefinedInServer.MM_ANDROID;
            case PlatformTypeDefine.BingXue:
                throw new System.ArgumentOutOfRangeException();
        }

        throw new System.ArgumentOutOfRangeException();
    }

    private PlatformBase _platform
    {
        get
        {
            // Every branch yields the same PlatformBase.Instance; the switch matters only in
            // throwing when CurrentPlatform holds an undeclared value.
            switch (CurrentPlatform)
            {
                case PlatformTypeDefine.Apple:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.PP:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.NineOne:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.NineOneAndroid:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.TBT:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.LaoHu:
                case PlatformTypeDefine.LaoHuFSK:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.Qihu360:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.XiaoMi:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.Oppo:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.MM:
                    return PlatformBase.Instance;
                case PlatformTypeDefine.BingXue:
                    return PlatformBase.Instance;
            }

            throw new System.ArgumentOutOfRangeException();
        }
    }

    void Init()
    {
        if (!_isInited)
        {
            _platform.InitPlatform();
            _isInited = true;
        }
    }


    void Awake()
    {
    }

    public PlatformBase GetCurrentPlatform()
    {
        return _platform;
    }

    public void ShowLogin()
    {
        Debug.Log("ShowLogin");
        _platform.ShowLoginWindows();
    }

    public void ShowCenter()
    {
        Debug.Log("ShowCenter");
        _platform.ShowCenterWindows();
    }

    public bool IsInPlatformCenter()
    {
        return _platform.IsInPlatformCenter();
    }

    public void TryToBuyItem(IAPRecord record, PlatformBase.DelegateResult callback)
    {
        _platform.TryToBuyItem(record, callback);
    }

    public void SendBuyItemToServer(IAPRecord record, PlatformBase.DelegateResult callback)
    {
        _platform.SendBuyItemToServer(record, callback);
    }

    public void LePlatformLoginResult(bool success, long pgid)
    {
        // Success loads the ui_loading scene, which this object survives through
        // DontDestroyOnLoad. Failure leaves the retry to the platform; both NineOne adapters
        // reopen login after one second.
        if (success)
        {
            Application.LoadLevel("ui_loading");
        }
        else
        {
            _platform.OnLoginFailed();
        }
    }


    public void OnPause(bool pause)
    {
        _platform.OnPause(pause);
    }

    public void ReLogin()
    {
        Debug.Log("Platform Start Relogin!");
        // NeedRelogin and the cleared login info are both in place before Level.OnBackHome(true)
        // runs.
        _platform.NeedRelogin = true;
        _platform.ClearLoginInfo();
        StartRelogin();
    }

    public void ShowQuitGameConfirm()
    {
        // The cancel label is empty and OnQuitApplication ignores the index it gets, so any
        // invocation of the callback saves and quits.
        MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("ACCOUNT_WRONG"), Localization.instance.Get("PLEASE_RESTART_GAME"),
            Localization.instance.Get("REMINDER_OK"), string.Empty, OnQuitApplication, 1, MessageBoxManager.MessageBoxType.OkCancel);
    }

    void StartRelogin()
    {
        Level.OnBackHome(true);
    }

    void OnQuitApplication(int idx)
    {
        Level.Instance.SaveGameAndQuit();
    }

    public static PlatformManager Instance
    {
        get
        {
            // An existing object named __PlatformManager is reused; otherwise one is created.
            // AddComponent runs OnEnable at once, so the new component registers and initializes
            // before this assignment stores the same reference. If a found object has no
            // PlatformManager, GetComponent gives null and so does this getter.
            if (instance == null)
            {
                var go = GameObject.Find("__PlatformManager");
                if (go == null)
                {
                    go = new GameObject("__PlatformManager");
                    instance = go.AddComponent<PlatformManager>();
                }
                else
                {
                    instance = go.GetComponent<PlatformManager>();
                }
            }

            return instance;
        }
    }

    private static bool SetInstance(PlatformManager inst)
    {
        // Refuses only a different component; the same one re-registers when OnEnable runs again
        // after a disable.
        if (instance != null && instance != inst)
        {
            return false;
        }

        instance = inst;
        // Renaming lets Instance find a scene-placed manager by name.
        instance.gameObject.name = "__PlatformManager";
        return true;
    }

    static PlatformManager instance;

    void OnEnable()
    {
        // A duplicate is destroyed before Init, so the platform is never initialized twice.
        if (!SetInstance(this))
        {
            DestroyImmediate(gameObject);
            return;
        }
            
        Init();
        DontDestroyOnLoad(gameObject);
    }
}
