/*
 * Connects the game to XiaoMi's Android SDK by calling methods on the current Unity activity,
 * while the SDK answers through the NC methods, which take string parameters. InitPlatform calls
 * InitSDK; the login window waits until NCInitDidFinish sets _isInitFinished, and
 * NCPLoginNotification then passes a new uid and session to LoginHelper.XiaoMiLogin, showing the
 * login again a second after a failure. Purchases send the receipt, price and title to UniPayAsyn,
 * and NCPBuyResultNotification reports the outcome to the stored callbacks and clears them.
 */
using System.Collections;
using UnityEngine;
using AutoGenerate.Data;

/// <summary>
/// The XiaoMi channel on Android. Its SDK is reached through the Java activity and answers through
/// the notification methods below; a successful SDK login gives the uid and session that the
/// account server checks (LoginHelper.XiaoMiLogin).
/// </summary>
public class PlatformXiaoMi : PlatformBase
{
    public const int LOGIN_SUCCESS = 0;
    public const int PAY_SUCCESS = 0;

    private const string AppId = "YOUR_APP_ID";
    private const string AppKey = "YOUR_APP_KEY";

    private static AndroidJavaObject _javaObject;
    private static AndroidJavaClass jc = null;
    private bool _isInitFinished = false;
    private string _loginUid = null;

    /// <summary>
    /// Looked up on first use and cached in a static field shared by every instance.
    /// </summary>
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
        javaObject.Call("InitSDK", AppId, AppKey);
    }

    public override void ShowLoginWindows()
    {
        // Polls every 0.1 seconds; if init never finishes, the coroutine keeps waiting and the
        // login window never opens.
        StartCoroutine(WaitForInitAndShowLoginWindows());
    }

    public override void ShowCenterWindows()
    {
        // Opens nothing on this channel; it only resets the shared flag.
        _isShowCenter = false;
    }

    public override void OnLoginFailed()
    {
        StartCoroutine(DelayShowLogin());
    }

    public override void ClearLoginInfo()
    {
        _isShowCenter = false;
        // Clearing the uid lets the next SDK login with the same uid reach the account server
        // again.
        _loginUid = null;
    }

    IEnumerator DelayShowLogin()
    {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    IEnumerator WaitForInitAndShowLoginWindows()
    {
        while (!_isInitFinished)
        {
            yield return new WaitForSeconds(0.1f);
        }
        javaObject.Call("ShowLogin");
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        base.TryToBuyItem(record, callback);
        // Reports the purchase start as accepted at once; the real result arrives later through
        // NCPBuyResultNotification.
        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        // The int cast drops any fraction of the price.
        javaObject.Call("UniPayAsyn", record.receipt, (int)GetPriceBalance(config), IAPChecker.GetIapTitle(config));
    }

    private void NCInitDidFinish(string param)
    {
        Debug.Log("NCInitDidFinish:" + param);
        _isInitFinished = true;
    }

    /// <summary>
    /// param is "code|uid|session". A new uid logs in to the account server; a failed login is
    /// tried again.
    /// </summary>
    private void NCPLoginNotification(string param)
    {
        Debug.Log("NCPLoginNotification:" + param);
        string[] parts = (param ?? string.Empty).Split('|');
        int code;
        // For example "0|42|s" splits into code 0, uid "42" and session "s" and succeeds; fewer
        // than three parts, a code that is not a number or any nonzero code counts as failure.
        if (parts.Length >= 3 && int.TryParse(parts[0], out code) && code == LOGIN_SUCCESS)
        {
            // A repeated notification for the same uid is ignored, so one session does not log in
            // to the account server twice.
            if (_loginUid != parts[1])
            {
                _loginUid = parts[1];
                LoginHelper.Instance.XiaoMiLogin(parts[1], parts[2], PlatformManager.Instance.LePlatformLoginResult);
            }
        }
        else
        {
            OnLoginFailed();
        }
    }

    private void NCPBuyResultNotification(string param)
    {
        Debug.Log("NCPBuyResultNotification:" + param);
        int code;
        // A parameter that does not parse as a number counts as a failed payment.
        bool success = int.TryParse(param, out code) && code == PAY_SUCCESS;
        // TryToBuyItemCallback already got true in TryToBuyItem; on failure it is now also told
        // false.
        if (!success && TryToBuyItemCallback != null)
        {
            TryToBuyItemCallback(false);
        }
        if (BuyItemResultCallback != null)
        {
            BuyItemResultCallback(success);
        }
        // Both callbacks are cleared, so a later notification cannot reach a finished purchase.
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
    }
}
