/*
 * Reacts to native notifications whose payload is key=value pairs joined by &, parsed by
 * GetReturnDicFromNative. The login notification logs in once on result=1 and treats later
 * successes as an account change, which is either deferred until the center closes or answered
 * with a quit prompt. The leave-platform notification then settles an account change or a pending
 * payment. _hasLogin and _loginUin are static, so every instance shares them.
 */
using UnityEngine;
using AutoGenerate.Data;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlatformTBT : PlatformBase
{
    private const int AppId = 130644;

    private bool _isInitFinished = false;

    private bool _isWaitForPay = false;

    private bool _isChangingAccount = false;

    /// <summary>
    /// Static and never reset in this class, so once set it stays true for the rest of the run.
    /// </summary>
    private static bool _hasLogin = false;

    /// <summary>
    /// Set by ShowCenterWindows; a later account change with no center showing prompts a quit only
    /// when this is true.
    /// </summary>
    private bool _hasOpenedCenterFromInGame = false;

    private static string _loginUin = string.Empty;

    public override void InitPlatform() {

    }

    public override void ShowLoginWindows() {
    }

    public override void OnLoginFailed() {
        StartCoroutine(DelayShowLogin());
    }

    private IEnumerator DelayShowLogin() {
        yield return new WaitForSeconds(1);
        ShowLoginWindows();
    }

    private IEnumerator WaitForInitAndShowLoginWindows() {
        while (!_isInitFinished) {
            yield return new WaitForSeconds(0.1f);
        }
    }

    public override void ShowCenterWindows() {
        _hasOpenedCenterFromInGame = true;
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback) {
        base.TryToBuyItem(record, callback);
        TryToBuyItemCallback(true);
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback) {
        base.SendBuyItemToServer(record, callback);
        IAPConfig config = IAPChecker.GetConfigFromPGID(record.pid);
        string itemName = Localization.instance.Get(config.title);
    }

    #region NativeUtils

    /// <summary>
    /// Splits on &amp; and then on =, keeping only pieces with exactly one =.
    /// "uin=5&amp;result=1&amp;error=" gives uin 5, result 1 and an empty error, while "a=b=c" is
    /// logged and skipped. A repeated key keeps its last value, and an empty or null param returns
    /// null.
    /// </summary>
    public Dictionary<string, string> GetReturnDicFromNative(string param) {
        if (string.IsNullOrEmpty(param)) {
            return null;
        }

        string[] strs = param.Split('&');

        Dictionary<string, string> resultValue = new Dictionary<string, string>();
        foreach (string kv in strs) {
            string[] kvs = kv.Split('=');

            if (kvs.Length != 2) {
                Debug.LogError("Wrong param:" + kv);
                continue;
            }

            resultValue[kvs[0]] = kvs[1];
        }

        return resultValue;
    }

    private void kNdCPLoginNotification(string param) {
        //return status uin=&sessionid=&result=&error=
        Debug.Log("kNdCPLoginNotification:" + param);

        Dictionary<string, string> returnIds = GetReturnDicFromNative(param);

        string result = string.Empty;
        // Success needs result to be exactly "1"; the uin and session come from getPlayerID and
        // getSession, not from the payload.
        if (returnIds.TryGetValue("result", out result) && result == "1") {
            string uin = getPlayerID();
            string sessionID = getSession();
            Debug.LogWarning("login uin:" + uin);

            // Only the first success sends the login to LoginHelper; after that, a success is
            // treated as an account change.
            if (!_hasLogin) {
                _hasLogin = true;
                _loginUin = uin;
                LoginHelper.Instance.TBTLogin(uin.ToString(), sessionID, PlatformManager.Instance.LePlatformLoginResult);
            }
            else {
                Debug.Log("change account, show center:" + _isShowCenter);
                // With the center showing, the change is deferred to
                // kNdCPLeavePlatformNotification; otherwise a quit confirmation appears only
                // in-game (Level.Instance set) after the center was opened from the game.
                if (_isShowCenter) {
                    _isChangingAccount = true;
                }
                else if (Level.Instance != null && _hasOpenedCenterFromInGame) {
                    Debug.Log("show quit.");
                    PlatformManager.Instance.ShowQuitGameConfirm();
                }
            }
        }
        else {
            // On failure the error value is read with the indexer, and a logged-in player gets the
            // quit confirmation.
            Debug.Log("login failed:" + returnIds["error"]);
            if (_hasLogin) {
                PlatformManager.Instance.ShowQuitGameConfirm();
            }
            else {
                Debug.Log("login failed");
            }
        }
    }

    private void kNdCPLeavePlatformNotification(string param) {
        Debug.Log("kNdCPLeavePlatformNotification:" + param);
        bool enter = true;

        _isShowCenter = false;

        // Checks run in order: with no login it only logs, a deferred account change prompts a
        // quit, and a pending payment is reported as successful.
        if (!_hasLogin) {
            Debug.Log("login failed and not login");
        }
        else if (_isChangingAccount) {
            _isChangingAccount = false;
            PlatformManager.Instance.ShowQuitGameConfirm();
        }
        else if (!enter) {
            PlatformManager.Instance.ShowQuitGameConfirm();
        }
        else if (_isWaitForPay) {
            _isWaitForPay = false;
            BuyItemResultCallback(true);
        }
    }

    private void kNdCPSessionInvalidNotification(string param) {
        Debug.Log("kNdCPSessionInvalidNotification:" + param);
        // An invalid session sends the game back through PlatformManager's ReLogin.
        PlatformManager.Instance.ReLogin();
    }

    private void kNdCPInitDidFinishNotification(string param) {
        Debug.Log("kNdCPInitDidFinishNotification:" + param);
        _isInitFinished = true;
    }

    private void appVersionUpdateDidFinish(string param) {
        Debug.Log("appVersionUpdateDidFinish:" + param);
    }

    private void searchPayResultInfoDidFinish(string param) {
        Debug.Log("searchPayResultInfoDidFinish:" + param);
    }
    #endregion

    public delegate void NativeStringDelegate(string str);

    //扣除金币购买道具
    public static void payForCoin(string cooOrderSerial, int needPayCoins, string payDescription) {
        /*cooOrderSerial 在自己服务器上创建商品购买订单，生成订单号
        needPayCoins 游戏中当前商品的价格
        payDescription 对指定商品的描述 */
    }

    //退出帐号登录
    public static void loginOut() {
    }

    //获取是否登录
    public static bool isLogined() {
        return false;
    }

    //唤起快乐玩悬浮窗
    public static void enterCenter() {
    }

    //检测游戏版本更新
    public static bool checkUpdate() {
        return true;
    }

    //getPlayerID
    public static string getPlayerID() {
        return string.Empty;
    }

    //获取玩家昵称
    public static string getNickName() {
        return string.Empty;
    }

    public static string getSession() {
        return string.Empty;
    }
}
