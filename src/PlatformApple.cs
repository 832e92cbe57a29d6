/*
 * Platform adapter that starts a native network check on init and reports UseBraleriaAccount as
 * true. When login is requested it polls once per second until that check calls back, then loads
 * the ui_loading scene. The purchase, forum and center hooks are overridden as no-ops, so the
 * throwing base versions are not used.
 */
using UnityEngine;

public class PlatformApple : PlatformBase
{
    private bool _isNetStatusOk = false;

    public override void InitPlatform()
    {
        NativeBridges.StartBlockCheckNetworkStatus(OnNetStatusOkCallBack);
    }

    void OnNetStatusOkCallBack(string param)
    {
        _isNetStatusOk = true;
    }

    public override void ShowLoginWindows()
    {
        StartCoroutine(WaitForNetOkAndLogin());
    }

    public override bool UseBraleriaAccount()
    {
        return true;
    }

    /// <summary>
    /// Runs until OnNetStatusOkCallBack sets the flag; if that callback never comes it keeps
    /// polling until OnDestroy in the base stops all coroutines.
    /// </summary>
    System.Collections.IEnumerator WaitForNetOkAndLogin()
    {
        while (!_isNetStatusOk)
        {
            yield return new WaitForSeconds(1);
        }
        Application.LoadLevel("ui_loading");
    }

    public override void OnLoginFailed()
    {
    }

    public override void ShowCenterWindows()
    {
    }

    public override bool ShowWeibo()
    {
        return true;
    }

    public override bool ShowBBS()
    {
        return false;
    }

    public override bool ShowManageAccount()
    {
        return false;
    }

    public override void EnterBBS()
    {
    }

    public override void EnterFeedback()
    {
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback)
    {
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback)
    {
    }

    public override void OnPause(bool pause)
    {
    }
}
