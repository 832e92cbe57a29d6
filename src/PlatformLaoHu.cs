/*
 * Android platform adapter for the LaoHu and LaoHuFSK platforms, driving a native SDK through the
 * current Unity activity and handling its numeric result codes in the NC-prefixed methods. On a
 * login success it reads the uid and session from the SDK and, for a new or changed uid, logs in
 * through LoginHelper, adding a first-account-on-device flag for LaoHuFSK. Hidden, logout and
 * failure codes, and leaving the SDK center, re-check the SDK login status and call
 * PlatformManager.ReLogin when the account is gone or changed. Purchases use UniPayAsyn, and
 * results go to the base's stored callbacks, which are then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AutoGenerate.Data;

public class PlatformLaoHu : PlatformBase
{
    /// <summary>
    /// Login and order codes overlap (1 is both LOGIN_SUCCESS and ORDER_FAIL), so each set is
    /// compared only in its own handler.
    /// </summary>
    public const int LIB_PLATFORM_LOGIN_SUCCESS = 1;
    public const int LIB_PLATFORM_LOGIN_FAIL = 2;
    public const int LIB_PLATFORM_LOGIN_CANCEL = 3;
    public const int LIB_PLATFORM_HIDDEN = 4;
    public const int LIB_PLATFORM_LOGOUT = 5;
    public const int LIB_PLATFORM_ORDER_SUCCESS = 0;
    public const int LIB_PLATFORM_ORDER_FAIL = 1;
    public const int LIB_PLATFORM_ORDER_INVALID_ORDERNUM = 10013;
    /// <summary>
    /// Compared in CheckLoginStatusAndShowQuit; any other status, including an empty one, is
    /// ignored there.
    /// </summary>
    public const string LIB_LOGIN_STATUS_UNLOGIN = "0";
    public const string LIB_LOGIN_STATUS_LOGIN = "1";
    public const string LIB_LOGIN_STATUS_GUEST = "2";

    private const int AppId = 0;
    private const string AppKey = "YOUR_APP_KEY";
   
    /// <summary>
    /// PlayerPrefs key holding the first uid that logged in on a device with a valid serial.
    /// </summary>
    private const string KEY_LAOHU_FSK_PARAM = "LaoHuFSKParam";

    private static AndroidJavaObject _javaObject;
    private bool _isInitFinished = false;
    private bool _hasLogin = false;
    private string _loginUin = null;
    private bool _isWaitForCharge;

    private bool _isWaitForAccountChange;

    private static Dictionary<string, int> mm;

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
        InitSDK(AppId, AppKey);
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

    public override void OnLoginFailed()
    {
        StartCoroutine(DelayShowLogin());
    }

    public override void ClearLoginInfo()
    {
        _isShowCenter = false;
        _isWaitForCharge = false;

        _hasLogin = false;
        _loginUin = null;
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

        ShowLogin();
    }
    
    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
        base.TryToBuyItem(record, callback);
        TryToBuyItemCallback(true);
    }
    
    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
        // Set before paying so that leaving the center can complete the charge.
        _isWaitForCharge = true;
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        // The receipt serves as the order serial, the price is pp_money times 100 as an int (6
        // becomes 600), and the localized config title is the description.
        UniPayAsyn(record.receipt, config.pp_money * 100, Localization.instance.Get(config.title));
    }
    
    /// <summary>
    /// Non-numeric input gives 0, which the buy handler reads as LIB_PLATFORM_ORDER_SUCCESS and the
    /// login handler sends to its failure branch.
    /// </summary>
    private int GetResultCode(string param)
    {
        int code = 0;
        if (int.TryParse(param, out code))
        {
            return code;
        }
        return 0;
    }

    private void NCInitDidFinish(string param)
    {
        Debug.Log("NCInitDidFinish:" + param);
        _isInitFinished = true;
    }

    private void NCPLoginNotification(string param)
    {
        // A login can arrive before the init notification; marking init done and stopping
        // coroutines keeps WaitForInitAndShowLoginWindows from opening the login again.
        if (!_isInitFinished)
        {
            _isInitFinished = true;
            StopAllCoroutines();
        }

        Debug.Log("NCPLoginNotification:" + param);
        int code = GetResultCode(param);
        if (code == LIB_PLATFORM_LOGIN_SUCCESS)
        {
            // 登陆成功，获取uid及session，登陆母服并验证。
            string uin = getPlayerID();
            string sid = getSession();

            Debug.LogWarning("login uin:" + uin);

            // Only a first login or a different uid logs in; the same uid repeated is just logged,
            // so repeated notifications do not send duplicate logins.
            if (!_hasLogin || _loginUin != uin)
            {
                // Set before the request, so a repeat notification for this uid is ignored even
                // while the request is still running.
                _hasLogin = true;
                _loginUin = uin;

                Debug.LogWarning("Try login laohu.");

                if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.LaoHuFSK)
                {
                    // Only the LaoHuFSK platform sends the device flag computed by
                    // CheckIsFirstTimeFSKDevice.
                    bool isFirstTimeInGame = CheckIsFirstTimeFSKDevice(uin);
                    LoginHelper.Instance.LaoHuFSKLogin(uin, sid, isFirstTimeInGame, PlatformManager.Instance.LePlatformLoginResult);
                }
                else
                {
                    LoginHelper.Instance.LaoHuLogin(uin, sid, PlatformManager.Instance.LePlatformLoginResult);
                }
            }
            else
            {
                Debug.LogWarning("changing account, login:" + _hasLogin + ",uin:" + _loginUin);
            }
        }
        else if (code == LIB_PLATFORM_HIDDEN)
        {
            Debug.Log("LIB_PLATFORM_HIDDEN");
            CheckLoginStatus();
        }
        else if (code == LIB_PLATFORM_LOGOUT)
        {
            Debug.Log("LIB_PLATFORM_LOGOUT");
            CheckLoginStatus();
        }
        else 
        {
            Debug.Log("LIB_PLATFORM_LOGIN_CANCEL or FAILED:" + code);
            CheckLoginStatus();
        }
    }

    /// <summary>
    /// Before any login has succeeded a failure just retries the login after a second; afterwards
    /// the SDK status decides whether to log in again.
    /// </summary>
    void CheckLoginStatus()
    {
        if (_hasLogin)
        {
            CheckLoginStatusAndShowQuit();
        }
        else
        {
            OnLoginFailed();
        }
    }

    /// <summary>
    /// Binds a device with a valid serial to the first uid seen: an invalid serial returns false,
    /// an empty key stores this uid and returns true, the same uid returns true, and any other uid
    /// returns false. Example: A logs in first (true), then B (false), then A again (true).
    /// </summary>
    private bool CheckIsFirstTimeFSKDevice(string uin)
    {
        string fskDeviceSN = getFSKDeviceSN();

        if (!FSKDeviceInfoChecker.IsFSKDevice(fskDeviceSN))
        {
            return false;
        }

        string lastUinForFSKDevice = PlayerPrefs.GetString(KEY_LAOHU_FSK_PARAM);
        bool result = false;
        
        if (string.IsNullOrEmpty(lastUinForFSKDevice))
        {
            //如果没有新标记存储uin，标记uin
            PlayerPrefs.SetString(KEY_LAOHU_FSK_PARAM, uin);
            result = true;

            Debug.Log("IsFirstTime IsNullOrEmpty uin");
        }
        else if (uin == lastUinForFSKDevice)
        {
            result = true;
        }

        Debug.Log("IsFirstTime uin founed:" + uin + ",result:" + result);
        return result;
    }

    private void NCPBuyResultNotification(string param)
    {
        Debug.Log("NCPBuyResultNotification:" + param);
        int code = GetResultCode(param);
        // Code 0 succeeds; any other code reports failure to BuyItemResultCallback, and 1 or 10013
        // also report it to TryToBuyItemCallback.
        if (code == LIB_PLATFORM_ORDER_SUCCESS)
        {
            if (BuyItemResultCallback != null)
            {
                BuyItemResultCallback(true);
            }
        }
        else
        {
            Debug.Log("payment failed:" + code);
            if (code == LIB_PLATFORM_ORDER_INVALID_ORDERNUM || code == LIB_PLATFORM_ORDER_FAIL )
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
        // Cleared so NCLeavePlatformNotification cannot report this purchase again.
        TryToBuyItemCallback = null;
        BuyItemResultCallback = null;
    }
    
    public void CheckLoginStatusAndShowQuit()
    {
        // Status 1 or 2 with a uid different from the stored one, or status 0, makes
        // PlatformManager log in again; a matching uid or an unknown status changes nothing.
        string status = getLoginStatus();
        switch (status)
        {
            case LIB_LOGIN_STATUS_LOGIN:
            case LIB_LOGIN_STATUS_GUEST:
            {
                // Calls the SDK again for the uid, so the comparison uses its current account
                // rather than the one cached here.
                if (_hasLogin && getPlayerID() != _loginUin)
                {
                    PlatformManager.Instance.ReLogin();
                }
                break;
            }
            case LIB_LOGIN_STATUS_UNLOGIN:
            {
                //退出登陆，显示游戏登陆界面。
                PlatformManager.Instance.ReLogin();
                break;
            }
        }
    }

    private void NCLeavePlatformNotification(string param)
    {
        Debug.Log("NCLeavePlatformNotification:" + param);

        // If no buy result arrived first, leaving the center during a pending charge counts as
        // success.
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

        // Runs on every exit from the center, so a logout or account switch made there leads to
        // ReLogin.
        CheckLoginStatusAndShowQuit();
	}

    private void NCQuitApplication(string param)
    {
        Debug.Log("NCQuitApplication!");
        {
            // A nonzero PlayerId saves through Level before quitting; otherwise the app quits
            // directly.
            if (MapDataCollection.PlayerId != 0)
            {
                Level.Instance.SaveGameAndQuit();
            }
            else
            {
                Application.Quit();
            }
        }
    }

    public static void UniPayAsyn(string cooOrderSerial, int productPrice, string payDescription)
    {
        javaObject.Call("NdUniPayAsyn", cooOrderSerial, productPrice, payDescription);
    }

    public static void InitSDK(int appId, string appKey)
    {
        javaObject.Call("InitSDK", appId, appKey);
    }

    public static void ShowLogin()
    {
        javaObject.Call("ShowLogin");
    }

    public static void EnterPlatform()
    {
        javaObject.Call("EnterPlatform");
    }

    // 请求用户ID
    public static string getPlayerID()
    {
        // Each getter asks the SDK to write the value to PlayerPrefs and reads it back; if it was
        // not written yet, the prior stored value or an empty string comes back.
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
        string status = PlayerPrefs.GetString("ThirdPlatformLoginStatus");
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
