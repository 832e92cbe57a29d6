/*
 * Drives a native Android SDK through the current Unity activity and takes its notifications in
 * the NC handlers. ShowLoginWindows polls until init has finished, then opens the native login.
 * The login notification's authorization code goes to LoginHelper, whose answer arrives in
 * OnQihuPlatformLoginResult. Purchases are approved at once, and SendBuyItemToServer marks a
 * charge pending and starts native payment, which NCPBuyResultNotification's error_code or leaving
 * the platform UI settles. _hasLogin and _loginPGID let a later login be recognised as an account
 * switch.
 */
using UnityEngine;
using AutoGenerate.Data;
using System.Collections;
using System.Collections.Generic;

public class PlatformQihu360 : PlatformBase
{
    private static AndroidJavaObject _javaObject;

    private bool _isInitFinished = false;
    private bool _hasLogin = false;
    /// <summary>
    /// -1 means no login yet; ClearLoginInfo restores it along with _hasLogin.
    /// </summary>
    private long _loginPGID = -1;
    /// <summary>
    /// User id from the last successful login, passed as the first payment argument.
    /// </summary>
    private string _qihuId;
    private bool _isWaitForCharge = false;
    private bool _isWaitForAccountChange = false;
    private string _authorizationCode;

    public static string RechargeCallbackURL;

    private static AndroidJavaClass jc = null;

    static AndroidJavaObject javaObject {
        get {
            if (_javaObject == null) {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _javaObject;
        }
    }

    public override void InitPlatform() {
        Application.targetFrameRate = 30;
        InitSDK(true);
    }

    public override void ShowLoginWindows() {
        // Client must init QihuSdk.
        StartCoroutine(WaitForInitAndShowLoginWindows());
    }

    public override void ShowCenterWindows() {
        _isShowCenter = true;
        EnterPlatform();
    }

    public override string GetPlatformButtonText() {
        return Localization.instance.Get("QIHU_SHOW_FLOATWINDOWS");
    }

    public override string GetBBSButtonText() {
        return "退出游戏";
    }

    public override bool ShowBBS() {
        return true;
    }

    public override void EnterBBS() {
        // The BBS button here runs the native quit call.
        OnQuitGame();
    }

    public override void OnLoginFailed() {
        StartCoroutine(DelayShowLogin());
    }

    public override void ClearLoginInfo() {
        _isShowCenter = false;
        _isWaitForCharge = false;
        _hasLogin = false;
        _loginPGID = -1;
    }

    private IEnumerator DelayShowLogin() {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    private IEnumerator WaitForInitAndShowLoginWindows() {
        // Client must init QihuSdk.
        while (!_isInitFinished) {
            // Polls every 0.1 seconds until NCInitDidFinish, or a login notification that arrives
            // first, sets _isInitFinished.
            yield return new WaitForSeconds(0.1f);
        }

        ShowLogin();
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback) {
        base.TryToBuyItem(record, callback);
        // Approves the purchase at once, with no balance check.
        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback) {
        _isWaitForCharge = true;
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        // The price is pp_money times 100 as a string, so 6 becomes "600". The rate is "1", the
        // order id is record.time, and the player's nickname and PlayerId fill role name and
        // player id.
        DoQihuPay(_qihuId, (config.pp_money * 100).ToString(), "1", config.type_id, IAPChecker.GetIapTitle(config), 
            RechargeCallbackURL, Localization.instance.Get("GAME_NAME"), Level.Instance.PlayerRole.NickName, 
            MapDataCollection.PlayerId.ToString(), record.time.ToString());
    }

    #region PlatformCenterDelegate
    /* Login start */
    public void OnQihuPlatformLoginResult(bool success, long pgid, string qihuUserId, string accessToken) {
        if (success) {
            Debug.Log("OnQihuPlatformLoginResult:" + success + ",pgid:" + pgid + ",qihuUserId:" + qihuUserId);
            // The comparison uses the previous login's state, so the fields are updated only after
            // it. A first login, or the same pgid again, loads the ui_loading scene, while a
            // different pgid (say 42 then 57) triggers ReLogin.
            if (!_hasLogin || _loginPGID == pgid) {
                Application.LoadLevel("ui_loading");
            } else {
                Debug.Log("Change Account from:" + _loginPGID + ",to:" + pgid);
                PlatformManager.Instance.ReLogin();
            }

            _qihuId = qihuUserId;
            _loginPGID = pgid;
            _hasLogin = true;
            // The access token from the login result is handed back to the native side.
            SetAccessToken(accessToken);
        } else {
            OnLoginFailed();
        }
    }

    public void OnQuitGame() {
        QuitGame();
    }

    private void NCInitDidFinish(string param) {
        Debug.Log("NCInitDidFinish:" + param);
        _isInitFinished = true;
    }

    private void NCPLoginNotification(string param) {
        Debug.Log("NCPLoginNotification:" + param + ",inied:" + _isInitFinished);

        // A login notification before the init notification also counts as init; StopAllCoroutines
        // cancels the polling loop so the native login isn't opened a second time.
        if (!_isInitFinished) {
            _isInitFinished = true;
            StopAllCoroutines();
        }

        if (!string.IsNullOrEmpty(param)) {
            // The payload is kept as an authorization code and exchanged through LoginHelper; an
            // empty payload schedules a login retry instead.
            _authorizationCode = param;
            LoginHelper.Instance.Qihu360Login(_authorizationCode, OnQihuPlatformLoginResult);
        }
        else {
            OnLoginFailed();
            Debug.LogError("Recieved Empty Access Token!");
        }
    }

    private void NCPBuyResultNotification(string param) {
        IDictionary jsonResult = Json.Deserialize(param) as IDictionary;
        int error_code = int.Parse(jsonResult["error_code"].ToString());
        // 0 reports success, -1 and 1 answer both callbacks with false, and other codes such as 2
        // or 3 call nothing. Every outcome clears both callbacks, so with a charge pending a later
        // leave-platform notification finds no callback and only clears _isWaitForCharge.
        if (error_code == 0) {
            BuyItemResultCallback(true);
        }
        else {
            Debug.Log("payment failed:" + param);

            // -1:支付取消
            // 1:未登陆
            // 2:支付中
            // 3:支付失败
            if (error_code == -1 || error_code == 1) {
                if (TryToBuyItemCallback != null) {
                    TryToBuyItemCallback(false);
                }
                if (BuyItemResultCallback != null) {
                    BuyItemResultCallback(false);
                }
            }
        }
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
    }

    private void NCLeavePlatformNotification(string param) {
        Debug.Log("NCLeavePlatformNotification:" + param);

        // Leaving the platform UI with a charge pending reports success through the result
        // callback, if one is still set, and clears it.
        if (_isWaitForCharge) {
            _isWaitForCharge = false;
            if (BuyItemResultCallback != null) {
                BuyItemResultCallback(true);
                BuyItemResultCallback = null;
            }
        }

        if (_isShowCenter) {
            _isShowCenter = false;
        }
    }

    private void NCQuitApplication(string param) {
        // A non-zero PlayerId goes through Level's save-and-quit; 0 quits the application
        // directly.
        if (MapDataCollection.PlayerId != 0) {
            Level.Instance.SaveGameAndQuit();
        }
        else {
            Application.Quit();
        }
    }
    #endregion

    //For 360 platform
    public void DoQihuPay(string qihuId, string price, string rate, string productId, string productName, 
        string notifyURI, string gameName, string roleName, string playerId, string orderId) {
        Debug.Log("DoQihuPay qihuId:" + qihuId + ",price:" + price + ",rate:" + rate + ",productId:" + productId + ",productName:" + productName 
            + ",notifyURI:" + notifyURI + ",gameName" + gameName + ",roleName:" + roleName + ",playerId:" + playerId + ",orderId:" + orderId);

        javaObject.Call("DoQihuPay", qihuId, price, rate, productId, productName, notifyURI, 
            gameName, roleName, playerId, orderId);
    }


    //For 360 platform
    public static void InitSDK(bool isLandScape) {
        javaObject.Call("InitSDK");
    }


    //For 360 platform
    public static void ShowLogin() {
         javaObject.Call("ShowLogin");
    }

    //For 360 platform
    public static void EnterPlatform() {
        javaObject.Call("DoSdkSettings");
    }

    //For 360 platform
    public static void QuitGame() {
        javaObject.Call("doSdkQuit");
    }

    public static void SetAccessToken(string token) {
        javaObject.Call("OnRecieveAccessToken", token);
    }

    public static string getPlayerID() {
        javaObject.Call("GetPlayerId");
        // Each getter makes its native call and then reads a PlayerPrefs key, returning whatever
        // the key holds at that moment, or an empty string when it is unset.
        string playerId = PlayerPrefs.GetString("ThirdPlatformUid");
        Debug.Log("NdGetPlayerId:" + playerId);
        return playerId;
    }

    public static string getNickName() {
        javaObject.Call("GetPlayerName");
        string playerName = PlayerPrefs.GetString("ThirdPlatformNickName");
        Debug.Log("ThirdPlatformNickName:" + playerName);
        return playerName;
    }

    public static string getSession() {
        javaObject.Call("GetSessionId");
        string sessionId = PlayerPrefs.GetString("ThirdPlatformSessionId");
        Debug.Log("ThirdPlatformSessionId:" + sessionId);
        return sessionId;
    }

    public static string getLoginStatus() {
        javaObject.Call("GetPlayerLoginStatus");
        string loginStatus = PlayerPrefs.GetString("ThirdPlatformLoginStatus");
        Debug.Log("GetPlayerLoginStatus:" + loginStatus);
        return loginStatus;
    }

    public static string getFSKDeviceSN() {
        javaObject.Call("GetFSKDeviceId");
        string fsk = PlayerPrefs.GetString("FSKDeviceSN");
        Debug.Log("GetPlayerLoginStatus:" + fsk);
        return fsk;
    }
}
