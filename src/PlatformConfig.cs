/// <summary>
/// Where the account-id service is. AccountServerUrl is a setting: the host points it at the
/// service it runs (by default this machine, port 81, beside the game server).
/// </summary>
public static class PlatformConfig
{
    public static string AccountServerUrl = "http://127.0.0.1:81";

    public static string URLQueryLoginHistory
    {
        get { return AccountServerUrl + "/account/query"; }
    }

    public static string URLRegisterPGID
    {
        get { return AccountServerUrl + "/account/register"; }
    }

    /// <summary>
    /// The MM channel registers through its own login, which this service does not offer.
    /// </summary>
    public static string URLMMAndroid
    {
        get { return AccountServerUrl + "/account/mm/register"; }
    }

    public static string URLUserPasswordLogin
    {
        get { return AccountServerUrl + "/account/login"; }
    }

    public static string URLForgetAndFoundPassword
    {
        get { return AccountServerUrl + "/account/forget"; }
    }
}
