/*
 * Binds the device's account (its Pgid from LocalDataMap.recordAccount) to an e-mail and password
 * in two steps. OnCreate checks the form, sends CgBindUserPassword and disables the button. The
 * network listener then hears every network message but acts only on a GcBindUserPassword that
 * comes while _waitResult is set.
 */
using Message;
using UnityEngine;

/// <summary>
/// Binds the game on this device to a new account: an e-mail and a password typed twice. The
/// server answers whether the e-mail was free; on success the account is stored as bound.
/// </summary>
[AddComponentMenu("UI/Views/ViewCreateID")]
class ViewCreateID : ViewBase
{
    public UIInput inputEmail;
    public UIInput inputPassword;
    public UIInput inputPasswordAgain;
    public ItemButton btnCreate;

    /// <summary>
    /// The e-mail as it was sent, kept for storing on success because the reply is read only for
    /// Result and Errorcode.
    /// </summary>
    private string _email;
    /// <summary>
    /// True from sending until the reply comes; it gates OnNetMessage and matches the button being
    /// disabled.
    /// </summary>
    private bool _waitResult;

    protected override void Init()
    {
        base.Init();
        btnCreate.SetBtnCallback(0, OnCreate);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        inputEmail.text = string.Empty;
        inputPassword.text = string.Empty;
        inputPasswordAgain.text = string.Empty;
        // A reply still pending when the view is refreshed is ignored from here on.
        _waitResult = false;
        btnCreate.SetClickEnable(true);
    }

    protected override void RegisterLister()
    {
        MsgCenter.NetworkCenter.AddListener(OnNetMessage, MsgInternalDefine.Network);
    }

    protected override void UnRegisterLister()
    {
        MsgCenter.NetworkCenter.RemoveListener(OnNetMessage, MsgInternalDefine.Network);
    }

    private void OnCreate(int idx)
    {
        // The e-mail is trimmed but the password is not, so its spaces count; a null field becomes
        // empty.
        string email = inputEmail.text == null ? string.Empty : inputEmail.text.Trim();
        string password = inputPassword.text ?? string.Empty;
        // CheckEmail and CheckPassword show their own hint.
        if (!LoginHelper.CheckEmail(email) || !LoginHelper.CheckPassword(password))
        {
            return;
        }
        // An exact, case-sensitive match; a null second field never matches.
        if (!password.Equals(inputPasswordAgain.text))
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("PLATFORM_PASSWORD_NOT_SAME"), LeTextAnimatorManager.Red, false, 0f);
            return;
        }
        _email = email;
        _waitResult = true;
        btnCreate.SetClickEnable(false);
        NetMessageCenter.Instance.SendMessageImmediately(new CgBindUserPassword(LocalDataMap.recordAccount.Pgid.ToString(), email, password));
    }

    private void OnNetMessage(MsgBase msg)
    {
        // Unity's overloaded == makes this true once the component is destroyed while still
        // listening.
        if (this == null || !_waitResult)
        {
            return;
        }
        var result = msg.msgBody as GcBindUserPassword;
        if (result == null)
        {
            // Other network messages pass without ending the wait.
            return;
        }
        _waitResult = false;
        btnCreate.SetClickEnable(true);
        if (result.Result)
        {
            LoginHelper.Instance.StoreAccountInfo(_email, LocalDataMap.recordAccount.Pgid, true);
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_BIND_SUCCESS"), Color.white, false, 0f);
            CloseView(0);
        }
        else
        {
            // The error text key is "PLATFORM_" plus the code, so code 3 reads "PLATFORM_3".
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("PLATFORM_" + result.Errorcode), LeTextAnimatorManager.Red, false, 0f);
        }
    }
}
