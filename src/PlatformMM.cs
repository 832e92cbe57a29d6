/*
 * Android platform adapter that initializes a native SDK with an app id and key, reports
 * UseBraleriaAccount as true, and pays through NdUniPayAsyn. Login waits until a native network
 * check succeeds, polling once per second, and then loads ui_loading. A buy runs TryToBuyItem,
 * which reports true at once, then SendBuyItemToServer, whose result arrives in
 * NCPBuyResultNotification and is passed to the stored callback.
 */
using System.Collections;
using UnityEngine;
using AutoGenerate.Data;

public class PlatformMM : PlatformBase
{
    private const int PurchaseCode_ORDER_OK = 102;                    // 购买成功
    private const int PurchaseCode_AUTH_OK = 104;                     // 订阅成功

    private const string AppId = "YOUR_APP_ID";
    private const string AppKey = "YOUR_APP_KEY";

    private static AndroidJavaObject _javaObject;
    private bool _isInitFinished = false;
    private bool _hasLogin = false;

    public static string RechargeCallbackURL;

    private bool _isNetStatusOk = false;

    private static AndroidJavaClass jc = null;

    private static AndroidJavaObject javaObject
    {
        get
        {
            if (_javaObject == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _javaObject;
        }
    }

    public override void InitPlatform()
    {
        Application.targetFrameRate = 30;
        InitSDK(true);
        NativeBridges.StartBlockCheckNetworkStatus(OnNetStatusOkCallBack);
    }

    void OnNetStatusOkCallBack(string param)
    {
        _isNetStatusOk = true;
    }

    public override bool UseBraleriaAccount()
    {
        return true;
    }

    public override void ShowLoginWindows()
    {
        StartCoroutine(WaitForNetOkAndLogin());
    }

    /// <summary>
    /// Keeps polling while the network flag is false; OnDestroy in the base stops the coroutine.
    /// </summary>
    System.Collections.IEnumerator WaitForNetOkAndLogin()
    {
        while (!_isNetStatusOk)
        {
            yield return new WaitForSeconds(1);
        }
        Application.LoadLevel("ui_loading");
    }

    public override bool ShowManageAccount()
    {
        return false;
    }

    /// <summary>
    /// A failure restarts the network wait after one second, so login goes ahead again once the
    /// check has passed.
    /// </summary>
    public override void OnLoginFailed()
    {
        StartCoroutine(DelayShowLogin());
    }

    IEnumerator DelayShowLogin()
    {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        base.TryToBuyItem(record, callback);

        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        // The config's product_id is the pay code and the record's receipt is sent along as extra
        // data.
        NdUniPayAsyn(config.product_id, record.receipt);
    }

    private void NCInitDidFinish(string param)
    {
        Debug.Log("NCInitDidFinish:" + param);
        _isInitFinished = true;
    }

    private void NCPBuyResultNotification(string param)
    {
        // Only codes 102 and 104 count as success; every other value reports false.
        int code = UtilityEx.GetIntFromString(param);
        if (code == PurchaseCode_ORDER_OK || code == PurchaseCode_AUTH_OK)
        {
            // 充值成功
            BuyItemResultCallback(true);
        }
        else
        {
            // 充值失败
            Debug.Log("payment failed:" + param);
            if (BuyItemResultCallback != null)
            {
                BuyItemResultCallback(false);
            }
        }
        // Both callbacks are cleared after any result, so each purchase reports only once.
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
    }

    public void NdUniPayAsyn(string payCode, string extraData)
    {
        Debug.Log("NdUniPayAsyn payCode:" + payCode + ",extraData:" + extraData);
        javaObject.Call("NdUniPayAsyn", payCode, extraData);
    }

    public static void InitSDK(bool isLandScape)
    {
        // Sends the AppId and AppKey constants to the SDK's InitSDK on the current activity.
        javaObject.Call("InitSDK", AppId, AppKey);
    }
}
