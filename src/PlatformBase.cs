/*
 * Base MonoBehaviour for the per-platform login and purchase adapters, plus the process-wide
 * singleton that picks one of them. Instance chooses a subclass from
 * PlatformManager.CurrentPlatform and adds it to a GameObject named __PlatformBase, which OnEnable
 * then registers and keeps across scene loads. Purchases run in two steps: TryToBuyItem and
 * SendBuyItemToServer store the record and a callback here, and subclasses later invoke and clear
 * those callbacks from native notifications.
 */
using System;
using UnityEngine;
using AutoGenerate.Data;

public class PlatformBase : MonoBehaviour
{
    public delegate void DelegateResult(bool result);

    protected static bool IsShowDebugLog = true;

    protected IAPRecord _lastIapRecord;
    protected DelegateResult TryToBuyItemCallback;
    protected DelegateResult BuyItemResultCallback;

    /// <summary>
    /// Set by subclasses when the platform center opens and cleared when they learn it closed;
    /// IsInPlatformCenter reports it.
    /// </summary>
    protected bool _isShowCenter = false;

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// A subclass that does not override these four methods throws NotImplementedException when
    /// they are called.
    /// </summary>
    public virtual void InitPlatform()
    {
        throw new NotImplementedException();
    }

    public virtual void ShowLoginWindows()
    {
        throw new NotImplementedException();
    }

    public virtual void OnLoginFailed()
    {
        throw new NotImplementedException();
    }

    public virtual void ShowCenterWindows()
    {
        throw new NotImplementedException();
    }

    public virtual void ClearLoginInfo()
    { }

    public virtual void OnPause(bool pause) { }

    public virtual bool IsInPlatformCenter() { return _isShowCenter; }
    public virtual bool NeedRelogin { get; set; }
    public virtual bool ShowWeibo() { return true; }
    public virtual bool ShowBBS() { return false; }
    public virtual void EnterBBS() { }
    public virtual string GetBBSButtonText() { return null; }
    public virtual string GetPlatformButtonText() { return null; }
    public virtual string GetPlatformCurrency() { return Localization.instance.Get("CURRENCY"); }
    public virtual bool UseBraleriaAccount() { return false; }
    public virtual bool ShowManageAccount() { return true; }
    public virtual bool ShowFeedback() { return false; }
    public virtual void EnterFeedback() { }

    protected virtual float RateForBalance()
    {
        return 1;
    }

    /// <summary>
    /// Scales the configured pp_money by RateForBalance; with the default rate of 1, a pp_money of
    /// 6 gives 6.
    /// </summary>
    protected virtual float GetPriceBalance(IAPConfig config)
    {
        return config.pp_money * RateForBalance();
    }

    /// <summary>
    /// Stores the record and callback so the subclass's notification handlers can report the
    /// outcome later; overrides call this first.
    /// </summary>
    public virtual void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        _lastIapRecord = record;
        TryToBuyItemCallback = callback;
    }
    public virtual void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        _lastIapRecord = record;
        BuyItemResultCallback = callback;
    }
    //////////////////////////////////////////////////////////////
    //创建单例
    private static PlatformBase instance;

    /// <summary>
    /// LaoHu and LaoHuFSK share PlatformLaoHu, which reads CurrentPlatform itself to pick its login
    /// call; an unlisted platform throws ArgumentOutOfRangeException.
    /// </summary>
    private static PlatformBase CreateInstanceByCurrentPlatform(GameObject o)
    {
        switch (PlatformManager.CurrentPlatform)
        {
            case PlatformManager.PlatformTypeDefine.Apple:
                return o.AddComponent<PlatformApple>();
            case PlatformManager.PlatformTypeDefine.PP:
                return o.AddComponent<PlatformPP>();
            case PlatformManager.PlatformTypeDefine.NineOne:
                return o.AddComponent<PlatformNineOne>();
            case PlatformManager.PlatformTypeDefine.NineOneAndroid:
                return o.AddComponent<PlatformNineOneAndroid>();
            case PlatformManager.PlatformTypeDefine.TBT:
                return o.AddComponent<PlatformTBT>();
            case PlatformManager.PlatformTypeDefine.LaoHu:
            case PlatformManager.PlatformTypeDefine.LaoHuFSK:
                return o.AddComponent<PlatformLaoHu>();
            case PlatformManager.PlatformTypeDefine.Qihu360:
                return o.AddComponent<PlatformQihu360>();
            case PlatformManager.PlatformTypeDefine.XiaoMi:
                return o.AddComponent<PlatformXiaoMi>();
            case PlatformManager.PlatformTypeDefine.Oppo:
                return o.AddComponent<PlatformOppo>();
            case PlatformManager.PlatformTypeDefine.MM:
                return o.AddComponent<PlatformMM>();
            case PlatformManager.PlatformTypeDefine.BingXue:
                return o.AddComponent<PlatformBingXue>();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static PlatformBase Instance
    {
        get
        {
            // Both branches add a new component; on an active object AddComponent runs OnEnable at
            // once, which registers the component through SetInstance before the assignment here.
            if (instance == null)
            {
                // 检查场景中是否有实例
                GameObject o = GameObject.Find("__PlatformBase");
                if (o == null)
                {
                    o = new GameObject("__PlatformBase");
                    instance = CreateInstanceByCurrentPlatform(o);
                }
                else
                    instance = CreateInstanceByCurrentPlatform(o);
            }
            return instance;
        }
    }

    /// <summary>
    /// Accepts the first instance and the same instance again, returning false only for a different
    /// one; it also renames the host object so a later GameObject.Find locates it.
    /// </summary>
    private static bool SetInstance(PlatformBase inst)
    {
        if (instance != null && instance != inst)
        {
            return false;
        }
        instance = inst;
        instance.gameObject.name = "__PlatformBase";
        return true;
    }

    private void OnEnable()
    {
        // A second adapter is destroyed together with its whole GameObject so only one stays
        // registered.
        if (!SetInstance(this))
        {
            DestroyImmediate(gameObject);
            return;
        }
        // Keeps the adapter, with its callbacks and coroutines, alive across scene loads such as
        // ui_loading.
        DontDestroyOnLoad(gameObject);
    }
    //////////////////////////////////////////////////////////////

    public virtual void Clean()
    {
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
        StopAllCoroutines();
    }
}
