/*
 * Drives a native Android SDK through the current Unity activity and takes its results back in the
 * private NC handlers, each given a string payload. InitPlatform starts SDK init, and
 * ShowLoginWindows polls until _isInitFinished is set before opening the native login. A login
 * result is parsed as JSON. Its key and secret go to LoginHelper, and its balance is cached in
 * _balance, which decides whether a purchase asks for confirmation. SendBuyItemToServer marks a
 * charge pending and starts native payment, and either a buy-result handler or leaving the
 * platform UI settles it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AutoGenerate.Data;

public class PlatformOppo : PlatformBase
{
    private const string AppKey = "YOUR_APP_KEY";
    private const string AppSecret = "YOUR_APP_SECRET";
    //GLOBAL状态码
    private const int GLOBAL_CODE_OK = 1001;
    private const int GLOBAL_CODE_NOT_LOGIN = 1002;
    private const int GLOBAL_CODE_NET_ERROR = 1003;
    private const int GLOBAL_CODE_SYSTEM_ERROR = 1004;
    private const int GLOBAL_CODE_TOKEN_TIMEOUT = 1005;
    private const int GLOBAL_CODE_REQUEST_ERROR = 1006;
    private const int GLOBAL_CODE_SYSTEM_UNKNOW = 1007;
    private const int GLOBAL_CODE_USER_CANCEL = 1008;
    //登陆状态码
    private const int LOGIN_CODE_ALREADY_LOGIN = 2001;
    //支付状态码
    private const int PAYMENT_CODE_USER_BALANCE_NOT_ENOUGH = 3001;
    //支付宝支付
    private const int CHARGE_CODE_FAILURE = 4001;

    /// <summary>
    /// Cached activity handle, static so every instance and every static bridge method shares one
    /// lookup.
    /// </summary>
    private static AndroidJavaObject _javaObject;
    private bool _isInitFinished;
    private string _lastUserId;
    /// <summary>
    /// Set when a native payment starts; NCLeavePlatformNotification uses it to report the purchase
    /// as successful once the platform UI closes.
    /// </summary>
    private bool _isWaitForCharge = false;
    /// <summary>
    /// Set by EnterBBS before opening the account switch, so the next successful login is routed to
    /// OnLePlatformReLoginResult instead of the normal login result; cleared on relogin success or
    /// by NCReloginFailed.
    /// </summary>
    private bool _isWaitForAccountChange = false;
    public static string RechargeCallbackURL;
    private double _balance = 0;

    private static AndroidJavaClass jc = null;

    /// <summary>
    /// The first access fetches UnityPlayer.currentActivity and caches it; all later native calls
    /// reuse that object.
    /// </summary>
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
        InitSDK(AppKey, AppSecret, true, true);
    }

    public override void ShowLoginWindows() {
        // Deferred to a coroutine because ShowLogin is only called once _isInitFinished has been
        // set.
        StartCoroutine(WaitForInitAndShowLoginWindows());
    }

    public override void ShowCenterWindows() {
        _isShowCenter = true;
        EnterPlatform();
    }

    public override string GetPlatformButtonText() {
        return "游戏堂";
    }

    public override string GetBBSButtonText() {
        return "切换帐号";
    }

    public override string GetPlatformCurrency() {
        return "N宝";
    }

    public override void EnterBBS() {
        _isWaitForAccountChange = true;
        ShowRelogin();
    }

    public override bool ShowBBS() {
        return true;
    }

    public override void OnLoginFailed() {
        StartCoroutine(DelayShowLogin());
    }

    public override void ClearLoginInfo() {
        _isShowCenter = false;
        _isWaitForCharge = false;
    }

    protected override float RateForBalance() {
        return 100;
    }

    private IEnumerator DelayShowLogin() {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    private IEnumerator WaitForInitAndShowLoginWindows() {
        // Client must init OppoSDK.
        while (!_isInitFinished) {
            // Polls every 0.1 seconds; NCLoginSuccessed ends this loop with StopAllCoroutines if a
            // login arrives before the init notification.
            yield return new WaitForSeconds(0.1f);
        }

        ShowLogin();
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback) {
        base.TryToBuyItem(record, callback);
        // ShowBuyItemConfirm reads _lastIapRecord rather than record, so it runs after the base
        // call.
        ShowBuyItemConfirm();
    }

    void ShowBuyItemConfirm() {
        IAPConfig config = IAPChecker.GetConfigFromPGID(_lastIapRecord.pid);
        float price = GetPriceBalance(config);
        // A price strictly below the cached balance confirms at once, and an equal or higher price
        // shows the OK/Cancel dialog: with a balance of 100, a price of 60 skips the dialog and a
        // price of 100 shows it.
        if (price < _balance) {
            OnConfirmBuyIAP(0);
        }
        else {
            MessageBoxManager.Instance.OpenMessageBoxOkCancel("您的N宝余额为:" + _balance, 
                string.Format("您确定要购买{0}么？", IAPChecker.GetIapTitle(config)),
                Localization.instance.Get("REMINDER_OK"), 
                Localization.instance.Get("REMINDER_CANCEL"),
                OnConfirmBuyIAP, 1, MessageBoxManager.MessageBoxType.OkCancel);
        }
    }

    /// <summary>
    /// Ignores idx, so the direct path (0) and any index the dialog passes both start the loading
    /// animation and answer the pending buy request with true.
    /// </summary>
    private void OnConfirmBuyIAP(int idx) {
        LoadManager.Instance.PlayLoadingAnim();
        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback) {
        // Marked before payment starts so NCLeavePlatformNotification can settle the purchase even
        // if no buy-result handler runs.
        _isWaitForCharge = true;
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        float price = GetPriceBalance(config);
        // The receipt serves as the order id, the float price is truncated so 6.9 is sent as 6,
        // and the item title fills both title and description.
        NdUniPayAsyn(record.receipt, (int)price, IAPChecker.GetIapTitle(config), IAPChecker.GetIapTitle(config), RechargeCallbackURL);
    }

    public override void OnPause(bool pause) {
    }

    private void NCInitDidFinish(string param) {
        if (IsShowDebugLog) {
            Debug.Log("NCInitDidFinish:" + param);
        }
        _isInitFinished = true;
    }

    private void NCLoginSuccessed(string param) {
        if (IsShowDebugLog) {
            Debug.Log("NCPLoginNotification:" + param + ",inied:" + _isInitFinished);
        }

        // A login result before the init notification also counts as init; stopping all coroutines
        // cancels the polling loop and any delayed retry so the native login is not opened again.
        if (!_isInitFinished) {
            _isInitFinished = true;
            StopAllCoroutines();
        }
        
        if (!string.IsNullOrEmpty(param)) {
            // Do Login.
            IDictionary jsonResult = Json.Deserialize(param) as IDictionary;
            // “key,secret,userId,balance:102400,userName,ticket,redirectURL”
            string userId = jsonResult["userId"].ToString();
            string token = jsonResult["key"].ToString();
            string secret = jsonResult["secret"].ToString();
            // double.Parse throws on a value that is not a number, such as an empty string.
            _balance = double.Parse(jsonResult["balance"].ToString());

            // An account switch started by EnterBBS is confirmed through
            // OnLePlatformReLoginResult; any other login reports straight to PlatformManager.
            if (_isWaitForAccountChange) {
                LoginHelper.Instance.OppoLogin(token, secret, OnLePlatformReLoginResult);
            }
            else {
                LoginHelper.Instance.OppoLogin(token, secret, PlatformManager.Instance.LePlatformLoginResult);
            }

            _lastUserId = userId;
        }
        else {
            // An empty payload schedules a delayed login retry and then quits the application.
            OnLoginFailed();
            Debug.LogError("Recieved Empty Access Token!");
            Application.Quit();
        }
    }

    private void OnLePlatformReLoginResult(bool success, long pgid) {
        if (success) {
            _isWaitForAccountChange = false;
            if (IsShowDebugLog) {
                Debug.Log("Change Account to:" + pgid);
            }
            PlatformManager.Instance.ReLogin();
        }
        else {
            if (IsShowDebugLog) {
                Debug.Log("OnLePlatformReLoginResult Failed.");
            }
            Application.Quit();
        }
    }

    private void NCLoginFailed(string param) {
        OnLoginFailed();
    }

    private void NCReloginFailed(string param) {
        _isWaitForAccountChange = false;
    }

    private void NCGetUserInfoFailed(string param) {
        if (IsShowDebugLog) { Debug.Log("NCGetUserInfoFailed"); }
        GetUserInfoForLogin();
    }

    private void NCForceRelogin(string param) {
        if (IsShowDebugLog) { Debug.Log("NCForceRelogin!!"); }
    }

    private void NCPBuyResultSuccessed(string param) {
        if (IsShowDebugLog) {
            Debug.Log("NCPBuyResultSuccessed success:" + param);
        }

        // Only the result callback is called on success; both callbacks are then cleared, so a
        // later leave-platform notification finds none to call, and the balance is requested
        // again.
        if (BuyItemResultCallback != null) {
            BuyItemResultCallback(true);
        }
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
        RefreshBalance();
    }

    private void NCPBuyResultFailed(string param) {
        if (IsShowDebugLog) {
            Debug.Log("NCPBuyResultSuccessed failed:" + param);
        }

        // Failure answers both the confirm-stage and the result-stage callbacks with false, then
        // clears them.
        if (TryToBuyItemCallback != null) {
            TryToBuyItemCallback(false);
        }
        if (BuyItemResultCallback != null) {
            BuyItemResultCallback(false);
        }
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
    }

    private void NCCheckBalanceCallbackSuccess(string param) {
        if (IsShowDebugLog) {
            Debug.Log("NCCheckBalanceCallbackSuccess:" + param);
        }

        // Single quotes become double quotes before parsing, so a payload like
        // {'gameBalance':'12'} turns into {"gameBalance":"12"} and sets _balance to 12.
        string dataParam = param.Replace('\'', '\"');
        IDictionary jsonResult = Json.Deserialize(dataParam) as IDictionary;
        _balance = double.Parse(jsonResult["gameBalance"].ToString());
    }

    private void NCCheckBalanceCallbackFailed(string param) {
        if (IsShowDebugLog) {
            Debug.Log("NCCheckBalanceCallbackFailed:" + param);
        }
        RefreshBalance();
    }

    private void NCLeavePlatformNotification(string param) {
        Debug.Log("NCLeavePlatformNotification:" + param);

        // Leaving the platform UI with a charge pending reports success through the result
        // callback, if one is still set, and clears it so it is called only once.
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
        // With a non-zero PlayerId the quit goes through Level's save-and-quit; with 0 the
        // application quits directly.
        if (MapDataCollection.PlayerId != 0) {
            Level.Instance.SaveGameAndQuit();
        }
        else {
            Application.Quit();
        }
    }

    //For Oppo 
    //支付。建议同步调用。
    //orderId:订单号,游戏方提供；
    //price:价格,元,整数;
    //title:商品标题。
    //desc:商品描述;
    //paymentURL:支付回调地址，用于接收服务端的支付通知。
    public void NdUniPayAsyn(string orderId, int price, string title, string desc, string paymentURL) {
        Debug.Log("NdUniPayAsyn orderId:" + orderId + ",price:" + price + ",title:" + title + ",desc:" + desc + ",paymentURL:" + paymentURL);
        javaObject.Call("NdUniPayAsyn", orderId, price, title, desc, paymentURL);
    }


    //For Oppo 
    //初始化SDK
    //app_key: NduoAppkey;
    //app_secret: NduoAppSecret;
    public static void InitSDK(string appKey, string appSecret, bool isLandscape, bool isDebug) {
        Debug.Log("InitSDK for Oppo, appKey:" + appKey + ",isLandscape:" + isLandscape + ",isDebug:" + isDebug);
        javaObject.Call("InitSDK", appKey, appSecret, isLandscape ? 1 : 0, isDebug ? 1 : 0);
    }


    //For Oppo 
    //登陆
    public static void ShowLogin() {
         javaObject.Call("ShowLogin");
    }

    //For Oppo 
    //获取用户信息
    public static void GetUserInfoForLogin() {
        javaObject.Call("GetUserInfo");
    }

    //For Oppo
    //进入游戏平台
    public static void EnterPlatform() {
        javaObject.Call("ShowPlatform");
    }

    //切换账号
    public static void ShowRelogin() {
        javaObject.Call("ShowRelogin");
    }

    //For Oppo  显示隐藏游戏平台入口的悬浮窗
    public static void ShowSprite(bool show) {
        if (show) {
            javaObject.Call("SDK_doShowSprite");
        }
        else {
            javaObject.Call("SDK_doDissmissSprite");
        }
    }

    public static void RefreshBalance() {
        javaObject.Call("SDK_doGetUserBalance");
    }
}
