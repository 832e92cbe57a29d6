/*
 * Android platform adapter that drives a native SDK through calls on the current Unity activity
 * and receives its results in the NC-prefixed handlers. Login waits for the init notification,
 * shows the SDK login, passes the returned authorization code to LoginHelper, and on success loads
 * ui_loading or, when the account id changed, asks PlatformManager to log in again. Purchases go
 * through DoQihuPay, and the buy-result and leave-platform notifications report to the callbacks
 * stored by the base and then clear them.
 */
using System;
using System.Collections;
using UnityEngine;
using AutoGenerate.Data;

public class PlatformBingXue : PlatformBase
{
    private static AndroidJavaObject _javaObject;
    private bool _isInitFinished = false;
    private bool _hasLogin = false;
    private long _loginPGID = -1;
    private string _qihuId;
    private bool _isWaitForCharge;

    private bool _isWaitForAccountChange;
    private string _authorizationCode;

    public static string RechargeCallbackURL;

    private static AndroidJavaClass jc = null;

    /// <summary>
    /// Lazily fetches UnityPlayer.currentActivity and caches it in a static, so all native calls in
    /// this class go to that activity object.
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
        InitSDK(true);
    }

    public override void ShowLoginWindows()
    {
        StartCoroutine(WaitForInitAndShowLoginWindows());
    }

    public override void ShowCenterWindows()
    {
        _isShowCenter = true;
        EnterPlatform();
    }

    /// <summary>
    /// Each failure retries the login one second later, with no limit on the number of retries.
    /// </summary>
    public override void OnLoginFailed()
    {
        StartCoroutine(DelayShowLogin());
    }

    /// <summary>
    /// Resetting _hasLogin and _loginPGID makes the next successful login load ui_loading instead
    /// of being treated as an account change.
    /// </summary>
    public override void ClearLoginInfo()
    {
        _isShowCenter = false;
        _isWaitForCharge = false;

        _hasLogin = false;
        _loginPGID = -1;
    }

    IEnumerator DelayShowLogin()
    {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    /// <summary>
    /// Polls every 0.1 s; NCPLoginNotification stops it if a login arrives before init is reported,
    /// so ShowLogin is not opened a second time.
    /// </summary>
    IEnumerator WaitForInitAndShowLoginWindows()
    {
        while (!_isInitFinished)
        {
            yield return new WaitForSeconds(0.1f);
        }

        ShowLogin();
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        base.TryToBuyItem(record, callback);

        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        // Set before the payment starts so NCLeavePlatformNotification can treat leaving the SDK
        // screen as a finished charge.
        _isWaitForCharge = true;
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);

        // The price is pp_money times 100 as text, so 6 becomes "600"; the rate is "1" and
        // record.time serves as the order id.
        DoQihuPay(_qihuId, (config.pp_money * 100).ToString(), "1", config.type_id, IAPChecker.GetIapTitle(config), RechargeCallbackURL, Localization.instance.Get("GAME_NAME"), Level.Instance.PlayerRole.NickName, MapDataCollection.PlayerId.ToString(), record.time.ToString());
    }

    public void OnQihuPlatformLoginResult(bool success, long pgid, string qihuUserId, string accessToken)
    {
        if (success)
        {
            Debug.Log("OnQihuPlatformLoginResult:" + success + ",pgid:" + pgid + ",qihuUserId:" + qihuUserId);
            // This compares against the previous _loginPGID, so it must run before the fields
            // below are overwritten: logged in as 5 and now 7 calls ReLogin, while 5 again or a
            // first login loads ui_loading.
            if (!_hasLogin || _loginPGID == pgid)
            {
                Application.LoadLevel("ui_loading");
            }
            else
            {
                Debug.Log("Change Account from:" + _loginPGID + ",to:" + pgid);
                PlatformManager.Instance.ReLogin();
            }
            _qihuId = qihuUserId;
            _loginPGID = pgid;
            _hasLogin = true;
            SetAccessToken(accessToken);
        }
        else
        {
            OnLoginFailed();
        }
    }

    private void NCInitDidFinish(string param)
    {
        Debug.Log("NCInitDidFinish:" + param);
        _isInitFinished = true;
    }

    private void NCPLoginNotification(string param)
    {
        Debug.Log("NCPLoginNotification:" + param + ",inied:" + _isInitFinished);
        // A login can arrive before the init notification; marking init done and stopping
        // coroutines keeps the waiting coroutine from opening a second login.
        if (!_isInitFinished)
        {
            _isInitFinished = true;
            StopAllCoroutines();
        }

        if (!string.IsNullOrEmpty(param))
        {
            // A non-empty parameter is kept as the authorization code and exchanged through
            // LoginHelper, which answers in OnQihuPlatformLoginResult.
            _authorizationCode = param;
            LoginHelper.Instance.Qihu360Login(_authorizationCode, OnQihuPlatformLoginResult);
        }
        else
        {
            OnLoginFailed();
            Debug.LogError("Recieved Empty Access Token!");
        }
    }

    private void NCPBuyResultNotification(string param)
    {
        // Expects a JSON object with a numeric error_code; anything else throws here, before the
        // callbacks are cleared.
        System.Collections.IDictionary dic = Json.Deserialize(param) as System.Collections.IDictionary;
        int errorCode = int.Parse(dic["error_code"].ToString());
        if (errorCode == 0)
        {
            // 充值成功
            BuyItemResultCallback(true);
        }
        else
        {
            // 充值失败
            Debug.Log("payment failed:" + param);
            // Only -1 and 1 notify the try callback; other nonzero codes end the purchase without
            // invoking any callback.
            if (errorCode == -1 || errorCode == 1)
            {
                if (TryToBuyItemCallback != null)
                {
                    TryToBuyItemCallback(false);
                }
            }
        }
        // Clearing both keeps NCLeavePlatformNotification from reporting this purchase a second
        // time.
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
    }

    private void NCLeavePlatformNotification(string param)
    {
        Debug.Log("NCLeavePlatformNotification:" + param);
        // If no buy result has cleared the callback first, leaving the SDK screen while a charge
        // is pending is reported as success.
        if (_isWaitForCharge)
        {
            _isWaitForCharge = false;
            if (BuyItemResultCallback != null)
            {
                BuyItemResultCallback(true);
                BuyItemResultCallback = null;
            }
        }
        if (_isShowCenter)
        {
            _isShowCenter = false;
        }
    }

    private void NCQuitApplication(string param)
    {
        // With a nonzero PlayerId the game is saved through Level before quitting; otherwise the
        // app quits directly.
        if (MapDataCollection.PlayerId != 0)
        {
            Level.Instance.SaveGameAndQuit();
        }
        else
        {
            Application.Quit();
        }
    }

    // QiHu
    public void DoQihuPay(string qihuId, string price, string rate, string productId, string productName, string notifyURI, string gameName, string roleName, string playerId, string orderId)
    {
        Debug.Log("DoQihuPay qihuId:" + qihuId + ",price:" + price + ",rate:" + rate + ",productId:" + productId + ",productName:" + productName + ",notifyURI:" + notifyURI + ",gameName" + gameName + ",roleName:" + roleName + ",playerId:" + playerId + ",orderId:" + orderId);
        javaObject.Call("DoQihuPay", qihuId, price, rate, productId, productName, notifyURI, gameName, roleName, playerId, orderId);
    }

    public static void InitSDK(bool isLandScape)
    {
        javaObject.Call("InitSDK");
    }

    public static void ShowLogin()
    {
        javaObject.Call("ShowLogin");
    }

    public static void EnterPlatform()
    {
        javaObject.Call("DoSdkSettings");
    }

    public static void SetAccessToken(string token)
    {
        javaObject.Call("OnRecieveAccessToken", token);
    }

    /// <summary>
    /// Each getter below asks the SDK to store the value, then reads it back from PlayerPrefs; if
    /// the SDK has not written it by then, the previously stored value or an empty string is
    /// returned.
    /// </summary>
    public static string getPlayerID()
    {
        javaObject.Call("GetPlayerId");
        string pid = PlayerPrefs.GetString("ThirdPlatformUid");
        Debug.Log("NdGetPlayerId:" + pid);
        return pid;
    }

    public static string getNickName()
    {
        javaObject.Call("GetPlayerName");
        string nickname = PlayerPrefs.GetString("ThirdPlatformNickName");
        Debug.Log("ThirdPlatformNickName:" + nickname);
        return nickname;
    }

    // 请求SessionID
    public static string getSession()
    {
        javaObject.Call("GetSessionId");
        string ssid = PlayerPrefs.GetString("ThirdPlatformSessionId");
        Debug.Log("ThirdPlatformSessionId received:" + !string.IsNullOrEmpty(ssid));
        return ssid;
    }

    // 请求登陆状态
    public static string getLoginStatus()
    {
        javaObject.Call("GetPlayerLoginStatus");
        String status = PlayerPrefs.GetString("ThirdPlatformLoginStatus");
        Debug.Log("GetPlayerLoginStatus:" + status);
        return status;
    }

    public static string getFSKDeviceSN()
    {
        javaObject.Call("GetFSKDeviceId");
        string deviceSN = PlayerPrefs.GetString("FSKDeviceSN");
        Debug.Log("GetPlayerLoginStatus:" + deviceSN);
        return deviceSN;
    }
}
