/*
 * Runs account-server requests as coroutines on one long-lived component, and keeps the resulting
 * account id and device token in the local record. Each public request method saves the caller's
 * callback in a field and starts a LePlatform coroutine with a private result handler. That
 * handler casts the IPlatformResult to its concrete type, logs it, may persist through
 * StoreAccountInfo, then invokes and clears the callback. Requests of one kind share one callback
 * field, so a second request started before the first returns replaces the first caller's
 * callback. DeviceToken creates and saves a token when first needed and feeds every request except
 * password recovery.
 */
using System;
using UnityEngine;

public class LoginHelper : MonoBehaviour
{

#region defines

    private const bool haslog = true;
    /// <summary>
    /// Holds the GameObject that Instance creates, and is set at the same moment as instance.
    /// </summary>
    private static GameObject s_object = null;

    /// <summary>
    /// When true, DeviceToken builds a new fake token on every read without saving it, and
    /// OnRegisterPGIDResult also sends a login message straight to the game server.
    /// </summary>
    public static bool IsFakeBuilding;

    private static LoginHelper instance = null;
    public static LoginHelper Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so after
            // destruction the next read builds a fresh "_LoginHelper" object; DontDestroyOnLoad
            // keeps it alive across scene loads.
            if (instance == null) {
                GameObject obj = new GameObject("_LoginHelper");
                instance = obj.AddComponent<LoginHelper>();
                s_object = obj;
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }

    /// <summary>
    /// Builds the request coroutines; they run through StartCoroutine on this component, so
    /// StopAllCoroutines in Clean cancels them.
    /// </summary>
    private LePlatform platform = new LePlatform();

    public delegate void OnResultDelegate(bool success);

    /// <summary>
    /// The email comes from _loginUserMail and the pgid from the result, so both are passed even
    /// when the error code reports failure.
    /// </summary>
    public delegate void UserPasswordLoginCallback(EnumPlatformError result, string email, long pgid);

    public delegate void ThirdLoginWithTokenCallback(bool success, long pgid);

    /// <summary>
    /// Like ThirdLoginWithTokenCallback, but it also passes the provider user id and access token
    /// read from the result.
    /// </summary>
    public delegate void QihuLoginWithTokenCallback(bool success, long pgid, string qihuId, string accessToken);

    public delegate void ForgetAndFoundPasswordCallback(LePlatform.ForgetAndFoundPasswordResult.ErrorCodeEnum errorCode);

    /// <summary>
    /// Set by UserPasswordLogin and echoed back to its callback; a second login started before the
    /// first returns overwrites it.
    /// </summary>
    private string _loginUserMail;

    /// <summary>
    /// Set only by RegisterNewPlatformAccount, but OnRegisterPGIDResult invokes and clears it
    /// whichever path started the registration, including the query-history path.
    /// </summary>
    private OnResultDelegate _registerPgidCallback;

    #endregion

    void OnDestroy()
    {
        Clean();
    }

    /// <summary>
    /// Nulls the register, password-login, token-login and password-recovery callbacks and stops
    /// every coroutine on this component, so results of requests in flight are dropped.
    /// </summary>
    public void Clean()
    {
        _registerPgidCallback = null;
        _userpwdLoginCallback = null;
        _thirdLoginWithTokenCallback = null;
        _forgetAndFoundPasswordCallbackCallback = null;
        StopAllCoroutines();
    }

    public bool HasLocalRecord()
    {
        // StoreAccountInfo accepts a pgid of 0 (it only skips negatives), so a stored zero still
        // reads as no record.
        return LocalDataMap.recordAccount.Pgid != 0;
    }
    
    /// <summary>
    /// CheckPassword treats both limits as inclusive: lengths 6 through 18 pass.
    /// </summary>
    public static int PasswordMinLenght = 6;
    public static int PasswordMaxLenght = 18;
    public static int AccountMaxLenght = 50;
    
    /// <summary>
    /// Persists only when pgid is 0 or more, but updates MapDataCollection.HasBinded in every case.
    /// The token comes from DeviceToken: when no token is stored, that getter generates one, writes
    /// it to the record and calls back here, and the second read finds it stored, which ends the
    /// recursion.
    /// </summary>
    public void StoreAccountInfo(string accountName, long pgid, bool hasBland)
    {
        if (pgid >= 0)
        {
            LocalDataMap localData = ((LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData));
            LocalDataMap.recordAccount.Pgid = pgid;
            LocalDataMap.recordAccount.Token = DeviceToken;
            LocalDataMap.recordAccount.AccountName = accountName;
            // Stored as a byte: 1 for bound, 0 for not bound; DeviceToken turns any nonzero value
            // back into true.
            LocalDataMap.recordAccount.BindStatus = (byte)(hasBland == true ? 1 : 0);
            RMS.Instance.SaveRecord (localData);
            RMS.Instance.SaveToDisk();
        }
		MapDataCollection.HasBinded = hasBland;
    }

    #region 依次连接账号服务器

    // step one
    public void QueryLoginHistory()
    {
        // The result arrives in OnQueryLoginHistoryResult, which decides between reusing an
        // unbound pgid and registering a new one.
        StartCoroutine(platform.QueryLoginHistory(DeviceToken, this.OnQueryLoginHistoryResult));
    }

    /// <summary>
    /// Keeps the last history result after the handler returns; the handler passes this field on
    /// instead of its local copy.
    /// </summary>
    LePlatform.QueryLoginResult lastQueryResult;

    /// <summary>
    /// Picks the pgid to keep. If an unbound account exists, or UnbindPGID is above 0, that pgid is
    /// saved as unbound; both branches do the same. Otherwise, for example when the flag is false
    /// and UnbindPGID is 0, a new pgid is requested with the default URL, and the result goes to
    /// OnRegisterPGIDResult.
    /// </summary>
    void OnQuarryNoBlandProcess(LePlatform.QueryLoginResult loginResult)
    {
        if (loginResult.HasUnBindAccount)
        {
            Debug.Log(" HasUnBindAccount pgid is :" + loginResult.UnbindPGID);
            this.StoreAccountInfo(LocalDataMap.recordAccount.AccountName, loginResult.UnbindPGID, false);
        }
        else if (loginResult.UnbindPGID > 0)
        {
            Debug.Log("loginResult.UnbindPGID : " + loginResult.UnbindPGID);
            this.StoreAccountInfo(LocalDataMap.recordAccount.AccountName, loginResult.UnbindPGID, false);
        }
        else
        {	
            Debug.Log("regist a new pgid");
            StartCoroutine(platform.RegisterPGID(DeviceToken, this.OnRegisterPGIDResult));
        }
    }

    void OnQueryLoginHistoryResult(IPlatformResult result)
    {
        platConnectLogt(result, "Querylogin platform");

        // The explicit cast throws InvalidCastException if the platform returns a different result
        // type; the error code is only logged, not checked, before the fields are read.
        LePlatform.QueryLoginResult loginResult = (LePlatform.QueryLoginResult)result;
        lastQueryResult = loginResult;
       
        // Both branches can end in a new registration: a bound account to restore leads straight
        // to RegisterPGID, while no such account goes through the unbound-account checks first.
        if (!loginResult.HasBindedAccountToRestore)
        {
            this.OnQuarryNoBlandProcess(this.lastQueryResult);
        }
        else
        {	
            Debug.Log("regist a new pgid");
            StartCoroutine(platform.RegisterPGID(DeviceToken, this.OnRegisterPGIDResult));
        }

    }

    // step two
    public void RegisterNewPlatformAccount(OnResultDelegate callback = null)
    {
        _registerPgidCallback = callback;
        string url = PlatformConfig.URLRegisterPGID;
        // Only the MM platform type uses the alternate URL; every other platform registers at
        // URLRegisterPGID.
        if (PlatformManager.CurrentPlatform == PlatformManager.PlatformTypeDefine.MM)
        {
            url = PlatformConfig.URLMMAndroid;
        }

        StartCoroutine(platform.RegisterPGID(DeviceToken, this.OnRegisterPGIDResult, url));
    }

    void OnRegisterPGIDResult(IPlatformResult result)
    {
        platConnectLogt(result, "reigst pgid");
        // The PGID is saved as unbound whatever the error code; StoreAccountInfo skips a negative
        // value, and the callback learns of success only by the NOERROR test below.
        LePlatform.RegisterForPgidResult rgResult = (LePlatform.RegisterForPgidResult)result;
        Debug.Log("regist pgid : " + rgResult.PGID);
        this.StoreAccountInfo(LocalDataMap.recordAccount.AccountName, rgResult.PGID, false);

        if (IsFakeBuilding)
        {
            //send Fakemessage to game Server
            Message.CgLoginByToken fakeMessage = (Message.CgLoginByToken)Message.MessageFactory.NewMessage(Message.MessageType.CG_LOGIN_BY_TOKEN);
            // The name is a random integer from 0 to 999999, because Random.Range with ints
            // excludes the upper bound. The token read below is newly faked while IsFakeBuilding
            // is set, so it differs from the one just stored.
            fakeMessage.PgId = rgResult.PGID.ToString();
            fakeMessage.Name = UnityEngine.Random.Range(0, 1000000).ToString();
            fakeMessage.Version = ConfigManager.VersionNumber;
            fakeMessage.Token = LoginHelper.Instance.DeviceToken;
            NetMessageCenter.Instance.SendMessageImmediately(fakeMessage);
        }

        if (_registerPgidCallback != null) {
            _registerPgidCallback.Invoke(rgResult.GetErrorCode () == EnumPlatformError.NOERROR);
        }
        // Cleared after use so a later registration started from the query path cannot call this
        // caller again.
        _registerPgidCallback = null;
    }

    private UserPasswordLoginCallback _userpwdLoginCallback;

    public void UserPasswordLogin(string user, string pwd, UserPasswordLoginCallback onLoginCallBack)
    {
        Debug.Log(user);
        _loginUserMail = user;
        // The password goes only to the coroutine and is not kept on this component.
        StartCoroutine(platform.UserPasswordLogin(DeviceToken, user, pwd, OnUserPasswordLoginResult));
        _userpwdLoginCallback = onLoginCallBack;
    }

    /// <summary>
    /// Unlike the token-login handlers, this one does not call StoreAccountInfo, so saving the
    /// returned pgid is left to the callback.
    /// </summary>
    void OnUserPasswordLoginResult(IPlatformResult result)
    {
        platConnectLogt(result, "LoginToLePlatformResult ");
        LePlatform.LoginToLePlatformResult loginResult = (LePlatform.LoginToLePlatformResult)result;
        if (result.GetErrorCode () != EnumPlatformError.NOERROR) {
            Debug.Log("login failed ,pgid: " +loginResult.PGID + "  "+result.GetErrorCode ());
        }
        if (_userpwdLoginCallback != null)
        {
            _userpwdLoginCallback.Invoke(result.GetErrorCode (), _loginUserMail, loginResult.PGID);

        }
        _userpwdLoginCallback = null;
    }


    /// <summary>
    /// Shared result handler for every login that uses _thirdLoginWithTokenCallback. On success it
    /// saves the pgid as bound (hasBland true), and the callback gets the same success flag
    /// together with the result's PGID.
    /// </summary>
    void OnThirdPlatformNormalLoginWithTokenResult(IPlatformResult result)
    {
        LePlatform.ThirdPlatformLoginByTokenResult loginResult = (LePlatform.ThirdPlatformLoginByTokenResult)result;
        var success = (result.GetErrorCode () == EnumPlatformError.NOERROR);
        if (!success)
        {
            Debug.Log("login failed");

        }
        else
        {
            this.StoreAccountInfo(LocalDataMap.recordAccount.AccountName, loginResult.PGID, true);
        }

        if (_thirdLoginWithTokenCallback != null)
        {
            _thirdLoginWithTokenCallback.Invoke(success, loginResult.PGID);
            _thirdLoginWithTokenCallback = null;
        }        
    }

    /// <summary>
    /// Same flow as the shared token handler, but it reports through _qihuLoginWithTokenCallback
    /// and also passes the user id and access token from the result.
    /// </summary>
    void OnQihu360LoginWithTokenResult(IPlatformResult result)
    {
        LePlatform.Qihu360LoginByTokenResult loginResult = (LePlatform.Qihu360LoginByTokenResult)result;
        var success = (result.GetErrorCode () == EnumPlatformError.NOERROR);
        if (!success)
        {
            Debug.Log("login failed");

        }
        else
        {
            this.StoreAccountInfo(LocalDataMap.recordAccount.AccountName, loginResult.PGID, true);
        }

        if (_qihuLoginWithTokenCallback != null)
        {
            _qihuLoginWithTokenCallback.Invoke(success, loginResult.PGID, loginResult.QihuUserId, loginResult.AccessToken);
            _qihuLoginWithTokenCallback = null;
        }

    }

    /// <summary>
    /// Shared by the eight token-login methods below. If two run at once, the first result to
    /// arrive consumes the newer callback and the later result finds it null.
    /// </summary>
    ThirdLoginWithTokenCallback _thirdLoginWithTokenCallback;

    public void PPLoginWithToken(string token, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.PPPlatformLoginByToken(DeviceToken, token, OnThirdPlatformNormalLoginWithTokenResult));
        
    }

    public void NineOneLogin(string uni,string sid, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.NineOnePlatformLoginByToken(DeviceToken, uni, sid, OnThirdPlatformNormalLoginWithTokenResult));
    }

    public void TBTLogin(string uni, string sid, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.TBTPlatformLoginByToken(DeviceToken, uni, sid, OnThirdPlatformNormalLoginWithTokenResult));
    }

    public void LaoHuLogin(string uni, string sid, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.LaoHuPlatformLoginByToken(DeviceToken, uni, sid, OnThirdPlatformNormalLoginWithTokenResult));
    }

    /// <summary>
    /// The extra flag is forwarded to the coroutine unchanged; the helper itself does not read it.
    /// </summary>
    public void LaoHuFSKLogin(string uni, string sid, bool first, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.LaoHuFSKPlatformLoginByToken(DeviceToken, uni, sid, first, OnThirdPlatformNormalLoginWithTokenResult));
    }

    QihuLoginWithTokenCallback _qihuLoginWithTokenCallback;
    public void Qihu360Login(string authCode, QihuLoginWithTokenCallback callback)
    {
        _qihuLoginWithTokenCallback = callback;
        StartCoroutine(platform.Qihu360PlatformLoginByToken(DeviceToken, authCode, OnQihu360LoginWithTokenResult));
    }

    public void XiaoMiLogin(string uid, string sessionId, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.XiaoMiPlatformLoginByToken(DeviceToken, uid, sessionId, OnThirdPlatformNormalLoginWithTokenResult));
    }
	
	public void OppoLogin(string key, string secret, ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.OppoPlatformLoginByToken(DeviceToken, key, secret, OnThirdPlatformNormalLoginWithTokenResult));
    }
	
	/// <summary>
	/// Sends only the device token; no provider credential is passed.
	/// </summary>
	public void MMAndroidLogin(ThirdLoginWithTokenCallback callback)
    {
        _thirdLoginWithTokenCallback = callback;
        StartCoroutine(platform.MMPlatformLoginByToken(DeviceToken, OnThirdPlatformNormalLoginWithTokenResult));
    }

    ForgetAndFoundPasswordCallback _forgetAndFoundPasswordCallbackCallback;
 
    /// <summary>
    /// The only request here that does not send DeviceToken; the email and language string are
    /// forwarded as given.
    /// </summary>
    public void ForgetAndFoundPasswor(string email, string lan, ForgetAndFoundPasswordCallback callback)
    {
        StartCoroutine(platform.ForgetAndFoundPassword(email, lan, OnForgetAndFoundPasswordnResult));
        _forgetAndFoundPasswordCallbackCallback = callback;
    }

    void OnForgetAndFoundPasswordnResult(IPlatformResult result)
    {
        // The callback gets the result's own ErrorCode enum, not EnumPlatformError, so callers can
        // tell apart the recovery outcomes that enum defines.
        LePlatform.ForgetAndFoundPasswordResult rt = (LePlatform.ForgetAndFoundPasswordResult)result;
        if (result.GetErrorCode () != EnumPlatformError.NOERROR)
        {
            Debug.Log("OnUserPasswordLoginResult failed, error:" + rt.ErrorCode);
        }
        if (_forgetAndFoundPasswordCallbackCallback != null)
        {
            _forgetAndFoundPasswordCallbackCallback.Invoke(rt.ErrorCode);
        }
        _forgetAndFoundPasswordCallbackCallback = null;
    }


    /// <summary>
    /// Logging only: it writes the operation label with either the failing error code or NOERROR,
    /// and changes no state.
    /// </summary>
    void platConnectLogt(IPlatformResult result, string oper)
    {
        if (result.GetErrorCode () != EnumPlatformError.NOERROR)
        {
            Debug.Log(oper + "  fail " + result.GetErrorCode ().ToString());
        }
        else
        {
            Debug.Log(oper + "  Is " + EnumPlatformError.NOERROR.ToString());

        }
    }


    #endregion

    #region device info

    public string DeviceToken
    {
        get
        {
            // The fake-build check comes first, so in that mode a stored token is ignored and each
            // read returns a new value.
            if(IsFakeBuilding) return CreateFakeToken();
            if (string.IsNullOrEmpty(LocalDataMap.recordAccount.Token))
            {
                Debug.Log("Empty device token;");
                if (Application.platform == RuntimePlatform.Android)
                {
                    // Used only on Android; if it returns null or empty, a fake token takes its
                    // place, and whichever token results is also set as the push alias.
                    string result = JPushForUnity.GetDeviceToken();
                    if (string.IsNullOrEmpty(result))
                    {
                        Debug.LogWarning("CAN'T READ TOKEN!");
                        result = CreateFakeToken();
                    }
                    JPushForUnity.SetAlias(result);

                    LocalDataMap.recordAccount.Token = result;
                    // Saves at once, with the current name, pgid and bind state, so the new token
                    // survives a restart; the BindStatus test keeps the stored bind flag as it
                    // was.
                    StoreAccountInfo(LocalDataMap.recordAccount.AccountName, LocalDataMap.recordAccount.Pgid, LocalDataMap.recordAccount.BindStatus == 0 ? false : true);
                    return result;
                }
                else
                {
                    Debug.Log("Not Android Player create fake token:");
                    string result = CreateFakeToken();
                    LocalDataMap.recordAccount.Token = result;
                    StoreAccountInfo(LocalDataMap.recordAccount.AccountName, LocalDataMap.recordAccount.Pgid, LocalDataMap.recordAccount.BindStatus == 0 ? false : true);
                    return result;
                }
            }
            else
            {
                // Reached whenever a token is stored, so after the first save every later read
                // returns that same value.
                Debug.Log("load token from save");
                return LocalDataMap.recordAccount.Token;
            }
        }
    }

    /// <summary>
    /// The token is a platform prefix followed by seconds from the timer manager and a random
    /// unique suffix, for example "FAKEIOS" + 3600 + suffix. Two devices that create a token in the
    /// same second still get different values.
    /// </summary>
    private static string CreateFakeToken()
    {
        // Any platform other than the two matched below, including the editor, keeps this prefix.
        string result = "FAKEPC";
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                result = "FAKEIOS";
                break;
            case RuntimePlatform.Android:
                result = "FAKEANDROID";
                break;
            default:
                break;
        }
        Debug.Log("create fake token");
        // The "N" format writes the Guid as 32 hex digits without hyphens, so the token contains
        // only letters and digits.
        return result + TimerManager.GetSecondFromTodayDateTime() + Guid.NewGuid().ToString("N");
    }
    #endregion

    #region Edit util

    public static bool CheckEmail(string s)
    {
        return UtilityEx.CheckEmailFormat(s);
    }

    public static bool CheckPassword(string s)
    {
        // Null or empty fails first. Otherwise a length of 5 fails, 6 and 18 pass, and 19 fails;
        // on failure the red length message is shown before returning false.
        if (string.IsNullOrEmpty(s) || s.Length > PasswordMaxLenght || s.Length < PasswordMinLenght)
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("ACCOUNT_PASSWORD_LENGTH_INCORRECT"), LeTextAnimatorManager.Red);
            return false;
        }
        return true;
    }

    public static bool VerifyPassword(string s, string _preS)
    {
        // If the length check fails, the user sees two messages: CheckPassword's length text, then
        // the not-same text. The comparison is ordinal and case-sensitive, and a null _preS
        // compares as not equal.
        if (!CheckPassword(s) || !s.Equals(_preS))
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("ACCOUNT_PASSWORD_NOT_SAME"), LeTextAnimatorManager.Red);
            return false;
        }
        return true;
    }
    #endregion
}
