/*
 * Adapts the platform layer to a native SDK that reports results to the kNdCP handlers as
 * "key=value&key=value" strings. GetReturnDicFromNative turns each payload into a dictionary. The
 * login handler checks for result "1" and compares the reported player id with the static login
 * fields. It then either starts the game login through LoginHelper or marks an account change,
 * which the leave-platform handler acts on. Buy attempts are reported as accepted at once, and
 * failure payloads later fire the inherited callbacks with false.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PlatformNineOne : PlatformBase
{
    private const int NineOneAppId = 0;
    private const string NineOneAppKey = "YOUR_NINEONE_APP_KEY";
    public delegate void NativeStringDelegate(string str);

    /// <summary>
    /// Static, so login state outlives this component and is shared by every instance; -1 means no
    /// player id recorded yet.
    /// </summary>
    private static bool _hasLogin;
    private static long _loginUin = -1L;
    private bool _isInitFinished;
    /// <summary>
    /// Set when a successful login reports a different player id; kNdCPLeavePlatformNotification
    /// clears it and turns it into PlatformManager.ReLogin.
    /// </summary>
    private bool _isChangeingAccount;

    #region Platform

    public override void InitPlatform()
    {
    }

    public override void ShowLoginWindows()
    {
    }

    public override void OnLoginFailed()
    {
        // The coroutine waits one second of scaled game time before calling ShowLoginWindows
        // again.
        StartCoroutine(DelayShowLogin());
    }

    IEnumerator DelayShowLogin()
    {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    IEnumerator WaitForInitAndShowLoginWindows()
    {
        // Polls every 0.1 seconds until kNdCPInitDidFinishNotification sets _isInitFinished.
        while (!_isInitFinished)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    public override void ShowCenterWindows()
    {
    }

    public override bool ShowWeibo()
    {
        return false;
    }

    public override bool ShowBBS()
    {
        return true;
    }

    public override void EnterBBS()
    {
    }

    public override bool ShowFeedback()
    {
        return true;
    }

    public override void EnterFeedback()
    {
    }

    public override string GetPlatformCurrency()
    {
        return Localization.instance.Get("CURRENCY_NINEONE");
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        base.TryToBuyItem(record, callback);
        // Reports the attempt as accepted right after the base call; failures surface later
        // through kNdCPBuyResultNotification.
        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        base.SendBuyItemToServer(record, callback);
        // The text starts as the localized title. When the config grants gems, the
        // STORE_IAP_GEM_NUM format filled with the count is appended; for example, gem 60 adds
        // that text with 60. At 0 or below only the title remains.
        AutoGenerate.Data.IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        string infoText = Localization.instance.Get(config.title);
        if (config.gem > 0)
        {
            infoText += string.Format(Localization.instance.Get("STORE_IAP_GEM_NUM"), config.gem);
        }

        Debug.LogWarning("SendBuyItemToServer:" + infoText);
    }

    public override void OnPause(bool pause)
    {
    }

    public Dictionary<string, string> GetReturnDicFromNative(string param)
    {
        // Null or empty input yields null, not an empty dictionary.
        if (string.IsNullOrEmpty(param))
        {
            return null;
        }
        // Example: "result=1&error=0" gives result → "1" and error → "0".
        string[] sArray = param.Split('&');
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (string s in sArray)
        {
            string[] values = s.Split('=');
            // A piece without "=" is logged and skipped. One such as "a=b=c" is logged but still
            // stored as a → b, dropping the rest. A repeated key keeps its last value, because the
            // indexer overwrites.
            if (values.Length != 2)
            {
                Debug.LogError("Wrong param:" + s);
                if (values.Length < 2)
                {
                    continue;
                }
            }
            dic[values[0]] = values[1];
        }
        return dic;
    }

    void kNdCPLoginNotification(string param)
    {
        Debug.Log("kNdCPLoginNotification:" + param);
        var dic = GetReturnDicFromNative(param);
        string res = string.Empty;
        // A missing result key, or any value other than "1", counts as failure.
        if (dic.TryGetValue("result", out res) && res == "1")
        {
            var uin = getPlayerID();
            var session = getSession();
            Debug.LogWarning("login uin:" + uin + ", session id:" + session);

            // With id 5 recorded, a repeat login as 5 logs in again, while a login as 7 only sets
            // _isChangeingAccount and defers the switch.
            if (!_hasLogin || _loginUin == uin)
            {
                _hasLogin = true;
                _loginUin = uin;
                LoginHelper.Instance.NineOneLogin(uin.ToString(), session, new LoginHelper.ThirdLoginWithTokenCallback(PlatformManager.Instance.LePlatformLoginResult));
            }
            else
            {
                _isChangeingAccount = true;
            }
        }
        else
        {
            Debug.Log("login failed:" + dic["error"]);

            // A failure after a successful login asks the player to restart; before any login it
            // schedules another attempt.
            if (_hasLogin)
            {
                PlatformManager.Instance.ShowQuitGameConfirm();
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
        var dic = GetReturnDicFromNative(param);
        string res = string.Empty;
        if (dic.TryGetValue("result", out res) && res == "1")
        {
        }
        else
        {
            var error = dic["error"];
            Debug.Log("payment failed:" + error);
            // "-4004" is treated as a pending asynchronous payment, so TryToBuyItemCallback is
            // left alone, while other codes report the attempt failed.
            // BuyItemResultCallback(false) fires either way.
            if (error == "-4004")
            {
                Debug.Log("asyn pay!");
            }
            else
            {
                if (TryToBuyItemCallback != null)
                {
                    TryToBuyItemCallback(false);
                }
            }

            if(BuyItemResultCallback != null)
            {
                BuyItemResultCallback(false);
            }
        }
    }

    void kNdCPLeavePlatformNotification(string param)
    {
        Debug.Log("kNdCPLeavePlatformNotification:" + param);
        _isShowCenter = false;

        if (_isChangeingAccount)
        {
            // Cleared before ReLogin, so a later leave notification does not start a second
            // relogin.
            _isChangeingAccount = false;
            PlatformManager.Instance.ReLogin();
        }
    }

    void kNdCPSessionInvalidNotification(string param)
    {
        Debug.Log("kNdCPSessionInvalidNotification:" + param);
    }

    void kNdCPInitDidFinishNotification(string param)
    {
        Debug.Log("kNdCPInitDidFinishNotification:" + param);
        // WaitForInitAndShowLoginWindows waits on this flag.
        _isInitFinished = true;
    }

    void appVersionUpdateDidFinish(string param)
    {
        Debug.Log("appVersionUpdateDidFinish:" + param);
    }

    void searchPayResultInfoDidFinish(string param)
    {
        Debug.Log("searchPayResultInfoDidFinish:" + param);
    }
    #endregion
    #region nineone

    public static void debugMode()
    {

    }

    public static void searchPayResult(string cooOrderSerial)
    {

    }

    public static void uniPay(string cooOrderSerial,
        string productId,//商品id
        string productName,//商品名称
        double productPrice,//商品价格
        double productOriginalPrice,//商品原价格
        int productCount,//购买数量
        string payDescription//支付描述
        )
    {

    }


    public static void uniPayAsyn(string cooOrderSerial,
        string productId,//商品id
        string productName,//商品名称
        double productPrice,//商品价格
        double productOriginalPrice,//商品原价格
        int productCount,//购买数量
        string payDescription//支付描述
        )
    {

    }

    public static void payForCoin(string cooOrderSerial,
        int needPayCoins,
        string payDescription
        )
    {

    }

    public static void U3dNdSetScreenOrientation()
    {

    }

    public static void loginOut()
    {

    }

    public static bool isLogined()
    {
        return false;
    }

    public static void enter91()
    {

    }

    public static void enterFeedback()
    {

    }

    public static void enterRecharge()
    {

    }

    public static bool checkUpdate()
    {
        return true;
    }

    public static long getPlayerID()
    {
        return 0;
    }
    public static string getNickName()
    {
        return string.Empty;
    }
    public static string getSession()
    {
        return string.Empty;
    }
    #endregion
}
