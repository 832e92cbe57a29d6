using AutoGenerate.Data;
using Message;

/// <summary>
/// Checks a purchase with the game server (CgCheckIap → GcCheckIapResult). Only the server's
/// answer makes a purchase paid; a purchase without an answer stays in StoreData to be checked
/// again.
/// </summary>
public class IAPChecker
{
    public enum IAP_ITEM_TYPE
    {
        GEM = 1,
        VIP = 2,
    }

    public enum CheckResult
    {
        Success,
        Duplicated,
        Invalid,
        NetworkError,
    }

    public delegate void OnCheckResult(CheckResult result);

    private static IAPChecker instance;

    private IAPRecord _checking;
    private OnCheckResult _callback;

    public static IAPChecker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPChecker();
            }
            return instance;
        }
    }

    public IAPStoreData StoreData
    {
        get { return (IAPStoreData)RMS.Instance.GetRecord(RecordDataType.IAPData); }
    }

    /// <summary>
    /// Loads the purchases left unchecked by an earlier run.
    /// </summary>
    public void Init()
    {
        RMS.Instance.LoadRecord(RecordDataType.IAPData);
    }

    /// <summary>
    /// Forgets a check in progress (after a new login its answer would not come).
    /// </summary>
    public void Reset()
    {
        _checking = null;
        _callback = null;
    }

    public void CheckIAPWithServer(IAPRecord record, OnCheckResult callback)
    {
        _checking = record;
        _callback = callback;
        IAPConfig config = GetConfigFromPGID(record.pid);
        CgCheckIap msg = new CgCheckIap(MapDataCollection.PlayerId, (byte)record.store, config == null ? record.pid : config.type_id, record.receipt, record.time);
        MsgTools.Instance.SendMsgAndWaitResponse(msg, OnResponse, MessageType.GC_CHECK_IAP_RESULT, ParseResponse);
    }

    /// <summary>
    /// MsgTools keeps -1 and 0 for itself, so a check result is handed on as its value plus one.
    /// </summary>
    private int ParseResponse(IInGameMessage msg)
    {
        GcCheckIapResult result = (GcCheckIapResult)msg;
        return 1 + (int)(result.Result ? CheckResult.Success : CheckResult.Invalid);
    }

    /// <summary>
    /// -1 is a lost connection and 0 an exchange that brought no check result: the purchase is kept
    /// for a later check. A checked purchase leaves StoreData whatever the answer.
    /// </summary>
    private void OnResponse(int response)
    {
        CheckResult result = response <= 0 ? CheckResult.NetworkError : (CheckResult)(response - 1);
        if (result != CheckResult.NetworkError && _checking != null)
        {
            StoreData.RemoveRecord(_checking);
        }
        OnCheckResult callback = _callback;
        Reset();
        if (callback != null)
        {
            callback(result);
        }
    }

    public static IAPConfig GetConfigFromPGID(string pid)
    {
        return CharacterDefineData.Instance.Manager.IAPConfigData.IAPConfigList.Find(item => item.product_id == pid);
    }

    public static string GetIapTitle(IAPConfig config)
    {
        return config.title;
    }

    /// <summary>
    /// The price in the platform's currency.
    /// </summary>
    public static int GetMoneyByPlatform(IAPConfig config)
    {
        return config.pp_money;
    }

    /// <summary>
    /// A VIP pack names its VIP item in item_param.
    /// </summary>
    public static VipItem GetVipItemDataByConfig(IAPConfig config)
    {
        return CharacterDefineData.Instance.Manager.VipItemData.GetPropertyByKeyName(int.Parse(config.item_param));
    }
}
