/*
 * Drives an Android SDK through the Unity player's current activity, calling Java methods by name.
 * Results arrive in kNdCP handlers, whose string payload is parsed to an integer and compared with
 * the ND_COM_PLATFORM constants. Showing login waits in a coroutine until the init handler reports
 * success, and until then Update writes a Java log line every three seconds. A successful login
 * reads the player id and session from PlayerPrefs and hands them to LoginHelper. A changed
 * account, a failure after login or an invalid session each go through PlatformManager.ReLogin.
 */
using System.Collections;
using UnityEngine;

public class PlatformNineOneAndroid : PlatformBase
{
    #region Platform

    private const int NineOneAppId = 0;
    private const string NineOneAppKey = "YOUR_NINEONE_APP_KEY";

    private const int ND_COM_PLATFORM_SUCCESS = 0;
    private const int ND_COM_PLATFORM_ERROR_LOGIN_FAIL = -102;
    private const int ND_COM_PLATFORM_ERROR_CANCEL = -12;
    private const int ND_COM_PLATFORM_ERROR_PAY_REQUEST_SUBMITTED = -4004;
    private const int ND_COM_PLATFORM_ERROR_PAY_CANCEL = -18004;

    private const int SCREEN_ORIENTATION_PORTRAIT = 0;
    private const int SCREEN_ORIENTATION_LANDSCAPE = 1;
    private const int SCREEN_ORIENTATION_AUTO = 2;

    /// <summary>
    /// Filled on first use of the javaObject property; Update and the handlers read this field
    /// directly, so they rely on InitPlatform having gone through the property first.
    /// </summary>
    private static AndroidJavaObject _javaObject;
    private static AndroidJavaClass jc;

    private static bool _hasLogin;
    /// <summary>
    /// Static, so the recorded player id outlives this component; empty until the first successful
    /// login.
    /// </summary>
    private static string _loginUin = string.Empty;
    /// <summary>
    /// Paces the diagnostic log in Update; count numbers each line.
    /// </summary>
    private TimerManager.Timer _timer = new TimerManager.Timer(3);
    private int count = 0;
    private bool _isInitFinished;

    static AndroidJavaObject javaObject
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

    void Update()
    {
        // When the timer reaches zero while init is pending, one line goes to Java and the timer
        // is rearmed for three seconds.
        if (_timer.RealTimeLeft == 0 && !_isInitFinished)
        {
            _javaObject.Call("JavaLogForUnity", "unity object:" + gameObject.name + ",count:" + count);
            _timer.SetTimer(3, false);
            ++count;
        }
    }

    public override void InitPlatform()
    {
        // The init flag is cleared before the SDK call, so a login request made now waits for a
        // fresh init result.
        Application.targetFrameRate = 30;
        _isInitFinished = false;
        Debug.Log("Call NdInitSDKOld");
        // Passes app id, key, landscape orientation (1) and PlatformManager.IsDebugMode, which is
        // always true.
        javaObject.Call("NdInitSDKOld", NineOneAppId, NineOneAppKey, SCREEN_ORIENTATION_LANDSCAPE, PlatformManager.IsDebugMode);
    }

    public override void ShowLoginWindows()
    {
        // The coroutine polls until _isInitFinished, then calls showLogin, so login never opens
        // before init.
        StartCoroutine(WaitForInitAndShowLoginWindows());
    }

    public override void ShowCenterWindows()
    {
        enter91();
    }

    public override void OnLoginFailed()
    {
        StartCoroutine(DelayShowLogin());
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
        showLogin();
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        base.TryToBuyItem(record, callback);
        // Reports the attempt as accepted at once; payment itself starts in SendBuyItemToServer.
        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        base.SendBuyItemToServer(record, callback);

        AutoGenerate.Data.IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        // The record's time becomes the order serial, type_id the product id and title the name.
        // pp_money fills both price and original price, the count is fixed at 1, and the player id
        // is the description.
        uniPayAsyn(record.time.ToString(), config.type_id, config.title, config.pp_money, config.pp_money, 1, MapDataCollection.PlayerId.ToString());
    }

    void kNdCPInitDidFinishNotification(string param)
    {
        Debug.Log("kNdCPInitDidFinishNotification:" + param);
        _javaObject.Call("JavaLogForUnity", "unity kNdCPInitDidFinishNotification recieved:" + param);

        // Only code 0 marks init done; any other value leaves the flag false, so a pending login
        // coroutine keeps polling.
        var amount = UtilityEx.GetIntFromString(param);
        if (amount == ND_COM_PLATFORM_SUCCESS)
        {
            _isInitFinished = true;
        }
    }

    void kNdCPLoginNotification(string param)
    {
        // A login result shows the SDK is up, so the flag is forced true. All coroutines here are
        // stopped, including a pending init poll or delayed retry that would open login again.
        if (!_isInitFinished)
        {
            _isInitFinished = true;
            this.StopAllCoroutines();
        }
        Debug.Log("kNdCPLoginNotification:" + param);
        _javaObject.Call("JavaLogForUnity", "unity kNdCPLoginNotification recieved:" + param);
        var code = UtilityEx.GetIntFromString(param);
        if (code == ND_COM_PLATFORM_SUCCESS)
        {
            var uin = getPlayerID();
            var session = getSession();
            Debug.LogWarning("login uin:" + uin + ", session id:" + session);

            // A first success with id "123" records it and starts the game login. A later "123"
            // logs in again, while "456" triggers ReLogin immediately.
            if (!_hasLogin || _loginUin == uin)
            {
                _hasLogin = true;
                _loginUin = uin;
                LoginHelper.Instance.NineOneLogin(uin.ToString(), session, new LoginHelper.ThirdLoginWithTokenCallback(PlatformManager.Instance.LePlatformLoginResult));
            }
            else
            {
                PlatformManager.Instance.ReLogin();
            }
        }
        else
        {
            Debug.Log("login failed:" + code);

            // After a successful login, any failure code restarts through ReLogin; before one,
            // login retries after a second.
            if (_hasLogin)
            {
                PlatformManager.Instance.ReLogin();
            }
            else
            {
                OnLoginFailed();
            }
        }
    }

    void kNdCPBuyResultNotification(string param)
    {
        Debug.Log("kNdCPBuyResultNotification:" + param);
        _javaObject.Call("JavaLogForUnity", "unity kNdCPBuyResultNotification recieved:" + param);
        var amount = UtilityEx.GetIntFromString(param);
        if (amount == ND_COM_PLATFORM_SUCCESS)
        {
        }
        else
        {
            Debug.Log("payment failed:" + amount);
            // -4004 (submitted) only logs. -18004 (cancelled) also reports the attempt failed.
            // Other non-zero codes skip TryToBuyItemCallback, but every non-zero code fires
            // BuyItemResultCallback(false).
            if (amount == ND_COM_PLATFORM_ERROR_PAY_REQUEST_SUBMITTED)
            {
                Debug.Log("asyn pay!");
            }
            else if (amount == ND_COM_PLATFORM_ERROR_PAY_CANCEL)
            {
                if (TryToBuyItemCallback != null)
                {
                    TryToBuyItemCallback(false);
                }
            }

            if (BuyItemResultCallback != null)
            {
                BuyItemResultCallback(false);
            }
        }
    }

    void kNdCPLeavePlatformNotification(string param)
    {
        Debug.Log("kNdCPLeavePlatformNotification:" + param);
        _javaObject.Call("JavaLogForUnity", "unity kNdCPLeavePlatformNotification recieved:" + param);
        _isShowCenter = false;
    }

    void kNdCPSessionInvalidNotification(string param)
    {
        Debug.Log("kNdCPSessionInvalidNotification:" + param);
        _javaObject.Call("JavaLogForUnity", "unity kNdCPSessionInvalidNotification recieved:" + param);
        // An invalid session restarts the login flow at once.
        PlatformManager.Instance.ReLogin();
    }

    void appVersionUpdateDidFinish(string param)
    {
        Debug.Log("appVersionUpdateDidFinish:" + param);
    }

    void searchPayResultInfoDidFinish(string param)
    {
        Debug.Log("searchPayResultInfoDidFinish:" + param);
    }

    public static void uniPayAsyn(string cooOrderSerial,
                                        string productId,//商品id
                                        string productName,//商品名称
                                        double productPrice,//商品价格
                                        double productOriginalPrice,//商品原价格
                                        int productCount,//购买数量
                                        string payDescription//支付描述
        ) {
        javaObject.Call("NdUniPayAsyn", cooOrderSerial, productId, productName, productPrice, productOriginalPrice, productCount, payDescription);
    }

    //  Shows login UI.
    public static void showLogin() {
        javaObject.Call("NdLogin");
    }

    public static void loginOut() {
        javaObject.Call("NdLogOut");
    }

    //  Called when user wants to go to the platform (medal center, community or 更多).
    public static void enter91() {
        javaObject.Call("NdEnterPlatform");
    }

    public static string getPlayerID() {
        javaObject.Call("NdGetPlayerId");
        // Returns whatever PlayerPrefs holds under ThirdPlatformUid once the Java call returns, or
        // an empty string if the key is absent. getNickName and getSession read their own keys the
        // same way.
        var playerID = PlayerPrefs.GetString("ThirdPlatformUid");
        Debug.Log("getPlayerID:" + playerID);
        return playerID;
    }
    public static string getNickName() {
        javaObject.Call("NdGetPlayerName");
        var nn = PlayerPrefs.GetString("ThirdPlatformNickName");
        Debug.Log("getNickName:" + nn);
        return nn;
    }
    public static string getSession() {
        javaObject.Call("NdGetSessionId");
        var s = PlayerPrefs.GetString("ThirdPlatformSessionId");
        Debug.Log("getSession:" + s);
        return s;
    }
    #endregion
}
