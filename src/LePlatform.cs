/*
 * Each public method only builds a coroutine: no request is made until the caller runs the
 * returned IEnumerator (for example with StartCoroutine), because Request and NotOffered are
 * iterators whose bodies start on the first step. Request sends the form, waits for the reply,
 * lets the result object read it and then passes that same object to the callback. ReadReply of a
 * result type runs only when the reply reports no error, so on any failure the result's fields
 * keep their defaults. The callback receives the concrete result as IPlatformResult and must cast
 * it to the type the called method creates.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Client of the account-id service. Each request is an HTTP POST of a form
/// (key=value&amp;..., UTF-8, values URL-escaped) to a PlatformConfig URL; the reply is a JSON object
/// whose "error" is an EnumPlatformError value (0 = no error) and whose other keys carry the
/// result. The sign-ins of third-party channels are not offered: they answer
/// BINDED_ACCOUNT_PLATFORM_NOT_DEFINE without a request.
/// </summary>
public class LePlatform
{
    public delegate void OnPlatformResult(IPlatformResult result);

    /// <summary>
    /// Common part of the results: the error code and the reading of the reply.
    /// </summary>
    public abstract class PlatformResult : IPlatformResult
    {
        /// <summary>
        /// Stays at this value only until ParseResult or SetErrorCode runs, and one of them always
        /// runs before the callback.
        /// </summary>
        protected EnumPlatformError errorCode = EnumPlatformError.UNKNOW_ERROR;

        /// <summary>
        /// Three outcomes are checked in order: transport failure, a reply without a readable error
        /// code, then the code sent by the service. Example: {"error":0,"pgid":42} gives NOERROR
        /// and, for a PgidResult, PGID 42; {"error":5} stores the code 5 and skips ReadReply, so
        /// PGID stays -1.
        /// </summary>
        public void ParseResult(WWW http)
        {
            if (!string.IsNullOrEmpty(http.error))
            {
                errorCode = EnumPlatformError.NETWORK_FAILED;
                return;
            }
            // Any reply that does not come back as an IDictionary, such as a JSON array, is
            // treated like a reply with no "error" key.
            IDictionary reply = Json.Deserialize(http.text) as IDictionary;
            if (reply == null || !reply.Contains("error"))
            {
                errorCode = EnumPlatformError.PLATFORM_INTERNAL_ERROR;
                return;
            }
            // Convert.ToInt32 accepts whatever numeric type the JSON parser produced for the
            // number.
            errorCode = (EnumPlatformError)Convert.ToInt32(reply["error"]);
            if (errorCode == EnumPlatformError.NOERROR)
            {
                ReadReply(reply);
            }
        }

        public EnumPlatformError GetErrorCode()
        {
            return errorCode;
        }

        public void SetErrorCode(EnumPlatformError error)
        {
            errorCode = error;
        }

        protected abstract void ReadReply(IDictionary reply);

        /// <summary>
        /// A missing key reads as 0 instead of throwing. The readers below likewise give false and
        /// an empty string.
        /// </summary>
        protected static long ReadLong(IDictionary reply, string key)
        {
            return reply.Contains(key) ? Convert.ToInt64(reply[key]) : 0L;
        }

        protected static bool ReadBool(IDictionary reply, string key)
        {
            return reply.Contains(key) && Convert.ToBoolean(reply[key]);
        }

        protected static string ReadString(IDictionary reply, string key)
        {
            return reply.Contains(key) && reply[key] != null ? reply[key].ToString() : string.Empty;
        }
    }

    /// <summary>
    /// Reply to "query": whether the device token already has an account id that is not bound to
    /// a login, and whether a bound account could be restored.
    /// </summary>
    public class QueryLoginResult : PlatformResult
    {
        public bool HasUnBindAccount;
        public long UnbindPGID;
        public bool HasBindedAccountToRestore;

        protected override void ReadReply(IDictionary reply)
        {
            HasUnBindAccount = ReadBool(reply, "hasUnbindAccount");
            UnbindPGID = ReadLong(reply, "pgid");
            HasBindedAccountToRestore = ReadBool(reply, "hasBindedAccountToRestore");
        }
    }

    /// <summary>
    /// A reply that carries an account id ("pgid"); -1 when none was given.
    /// </summary>
    public abstract class PgidResult : PlatformResult
    {
        /// <summary>
        /// Remains -1 after an error, after NotOffered, or when ReadReply runs but the reply has no
        /// "pgid".
        /// </summary>
        public long PGID = -1;

        protected override void ReadReply(IDictionary reply)
        {
            PGID = ReadLong(reply, "pgid");
        }
    }

    /// <summary>
    /// Reply to "register": a new account id for the device.
    /// </summary>
    public class RegisterForPgidResult : PgidResult
    {
    }

    /// <summary>
    /// Reply to "login" with an account name and password.
    /// </summary>
    public class LoginToLePlatformResult : PgidResult
    {
    }

    public class ThirdPlatformLoginByTokenResult : PgidResult
    {
    }

    public class Qihu360LoginByTokenResult : ThirdPlatformLoginByTokenResult
    {
        public string QihuUserId = string.Empty;
        public string AccessToken = string.Empty;
    }

    /// <summary>
    /// Reply to "forget": whether the mail to reset the password has been sent.
    /// </summary>
    public class ForgetAndFoundPasswordResult : PlatformResult
    {
        public enum ErrorCodeEnum
        {
            Success = 0,
            NetworkFailed = 1,
            AccountNotExists = 2,
            UnknowError = 3,
        }

        /// <summary>
        /// Maps the shared error code onto four values. Any code not listed, including
        /// PLATFORM_INTERNAL_ERROR and BINDED_ACCOUNT_PLATFORM_NOT_DEFINE, becomes UnknowError.
        /// </summary>
        public ErrorCodeEnum ErrorCode
        {
            get
            {
                switch (errorCode)
                {
                    case EnumPlatformError.NOERROR:
                        return ErrorCodeEnum.Success;
                    case EnumPlatformError.NETWORK_FAILED:
                        return ErrorCodeEnum.NetworkFailed;
                    case EnumPlatformError.ACCOUNT_NOT_EXISTS:
                        return ErrorCodeEnum.AccountNotExists;
                    default:
                        return ErrorCodeEnum.UnknowError;
                }
            }
        }

        /// <summary>
        /// There is nothing to read, because success is carried by the error code alone.
        /// </summary>
        protected override void ReadReply(IDictionary reply)
        {
        }
    }

    public IEnumerator QueryLoginHistory(string deviceToken, OnPlatformResult callback)
    {
        return Request(PlatformConfig.URLQueryLoginHistory, "token=" + Escape(deviceToken), new QueryLoginResult(), callback);
    }

    public IEnumerator RegisterPGID(string deviceToken, OnPlatformResult callback, string url = null)
    {
        // A non-null url replaces the configured endpoint, so the same request can be sent to
        // another server.
        return Request(url ?? PlatformConfig.URLRegisterPGID, "token=" + Escape(deviceToken), new RegisterForPgidResult(), callback);
    }

    public IEnumerator UserPasswordLogin(string deviceToken, string user, string password, OnPlatformResult callback)
    {
        // Each value is escaped on its own, so an '&' or '=' inside a password cannot split the
        // form. For example, "a&b" is sent as "a%26b".
        string form = "token=" + Escape(deviceToken) + "&user=" + Escape(user) + "&password=" + Escape(password);
        return Request(PlatformConfig.URLUserPasswordLogin, form, new LoginToLePlatformResult(), callback);
    }

    public IEnumerator ForgetAndFoundPassword(string email, string language, OnPlatformResult callback)
    {
        return Request(PlatformConfig.URLForgetAndFoundPassword, "email=" + Escape(email) + "&lan=" + Escape(language), new ForgetAndFoundPasswordResult(), callback);
    }

    /// <summary>
    /// The arguments are ignored and no network request is made.
    /// </summary>
    public IEnumerator PPPlatformLoginByToken(string deviceToken, string token, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator NineOnePlatformLoginByToken(string deviceToken, string uin, string sessionId, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator TBTPlatformLoginByToken(string deviceToken, string uin, string sessionId, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator LaoHuPlatformLoginByToken(string deviceToken, string uin, string sessionId, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator LaoHuFSKPlatformLoginByToken(string deviceToken, string uin, string sessionId, bool first, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator Qihu360PlatformLoginByToken(string deviceToken, string authCode, OnPlatformResult callback)
    {
        return NotOffered(new Qihu360LoginByTokenResult(), callback);
    }

    public IEnumerator XiaoMiPlatformLoginByToken(string deviceToken, string uid, string sessionId, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator OppoPlatformLoginByToken(string deviceToken, string key, string secret, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    public IEnumerator MMPlatformLoginByToken(string deviceToken, OnPlatformResult callback)
    {
        return NotOffered(new ThirdPlatformLoginByTokenResult(), callback);
    }

    private static string Escape(string value)
    {
        // Null becomes an empty string, so a missing value is sent as "key=" rather than throwing.
        return Uri.EscapeDataString(value ?? string.Empty);
    }

    private static IEnumerator Request(string url, string form, PlatformResult result, OnPlatformResult callback)
    {
        // Giving WWW a body makes it send a POST request; the form is sent as UTF-8 bytes.
        WWW http = new WWW(url, Encoding.UTF8.GetBytes(form));
        // The coroutine resumes only once the download has finished or failed, so ParseResult
        // always sees a completed request.
        yield return http;
        result.ParseResult(http);
        // A null callback is allowed: the reply is still read, but the result is then dropped.
        if (callback != null)
        {
            callback(result);
        }
    }

    private static IEnumerator NotOffered(PlatformResult result, OnPlatformResult callback)
    {
        // Waiting one frame means the callback runs in a later frame, as it does with Request,
        // rather than during the call that starts the coroutine.
        yield return null;
        result.SetErrorCode(EnumPlatformError.BINDED_ACCOUNT_PLATFORM_NOT_DEFINE);
        if (callback != null)
        {
            callback(result);
        }
    }
}
