/*
 * Account panel that shows the bound account and offers either registration or email and password
 * login. Init wires both buttons to one handler keyed by ButtonType and registers tip events.
 * Active refreshes the display each time the panel is shown. After a successful login, a bound
 * player goes straight to a restart under the new account, while an unbound player first sees a
 * confirmation box. A failed login shows localized red screen text.
 */
using UnityEngine;
using System;
using Message;

public class PanelEvlevexAccount : PanelBase
{
    /// <summary>
    /// These values double as the index that SetBtnCallback passes back to OnButtonClick.
    /// </summary>
    enum ButtonType
    {
        New = 0,
        Login = 1,
    }

    public UILabel CurrentAccount;
    public UIInput InputEmail;      // 邮箱
    public UIInput InputPassword;   // 密码
    public ItemButton ButtonNew;    // 注册按钮
    public ItemButton ButtonLogin;  //登陆按钮

    protected override void Init()
    {
        base.Init();

        ButtonNew.SetBtnCallback((int)ButtonType.New, OnButtonClick);
        ButtonLogin.SetBtnCallback((int)ButtonType.Login, OnButtonClick);

        RegiestTipEvent();
    }

    public override void Active()
    {
        base.Active();
        Refresh();
    }

    private void OnButtonClick(int idx)
    {
        ButtonType btn = (ButtonType)idx;
        switch (btn)
        {
            case ButtonType.New:
                UIManager.Instance.ReturnView(); // hide self
                LoginManager.Instance.OpenCreateIDView();
                break;
            case ButtonType.Login:
                string userName = InputEmail.text;
                string userPassword = InputPassword.text;
                // Login is attempted only when the email passes its check, differs from the shown
                // account and the password passes its check; otherwise the click does nothing.
                // When no account is bound, the comparison is against the localized ACCOUNT_NONE
                // text.
                if (LoginHelper.CheckEmail(userName) && !userName.Equals(CurrentAccount.text) && LoginHelper.CheckPassword(userPassword))
                {
                    UnityEngine.Debug.Log("try login:mail:" + userName);
                    LoginHelper.Instance.UserPasswordLogin(userName, userPassword, OnLoginResult);
                }
                break;
            default:
                // Reached only if a callback is registered with an index outside ButtonType.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnLoginResult(EnumPlatformError result, string email, long pgid)
    {
        if (result == EnumPlatformError.NOERROR)
        {
            // Login successfully
            if (MapDataCollection.HasBinded)
            {
                // A bound player switches by restarting the game under the returned email and
                // pgid.
                LoadManager.ChangeAccountAndRestartGame(email, pgid);
            }
            else
            {
                // An unbound player is warned before switching. The password is taken from the
                // input field, which still holds what was typed for this login.
                var mb = MessageBoxManager.Instance.GetMessageBox(MessageBoxManager.MessageBoxType.SwitchAccountWarning) as MessageBoxChangeAccountConfirm;
                mb.Open(email, pgid, InputPassword.text);
                UIManager.Instance.ReturnView(); // hide self
            }
        }
        else
        {
            // The error name becomes a localization key by prefix: a result named X looks up
            // PLATFORM_X.
            string strError = "PLATFORM_" + result.ToString();
            LeTextAnimatorManager.ThrowScreenEffect(
                "ui/TextEffect/ScreenTextEffect",
                Localization.instance.Get(strError),
                LeTextAnimatorManager.Red,
                false,
                0f
                );
        }
    }

    public void Refresh()
    {
        CurrentAccount.text = MapDataCollection.HasBinded
            ? LocalDataMap.recordAccount.AccountName
            : Localization.instance.Get("ACCOUNT_NONE");

        // The register button is offered only while no account is bound.
        if (MapDataCollection.HasBinded)
        {
            ButtonNew.DeActive();
        }
        else
        {
            ButtonNew.Active();
        }
    }

    private void RegiestTipEvent()
    {
        EventButton TipCtl = null;

        // Each control is optional; a missing one is skipped instead of throwing.
        if (ButtonNew != null)
        {
            TipCtl = GetBtnComponent(ButtonNew.gameObject);
            TipCtl.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnNewAccount);
        }

        if (ButtonLogin != null)
        {
            TipCtl = GetBtnComponent(ButtonLogin.gameObject);
            TipCtl.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnLogin);
        }

        if (InputEmail != null)
        {
            TipCtl = GetBtnComponent(InputEmail.gameObject);
            TipCtl.RegiestTipEvent(AutoGenerate.Type.TipButtonType.EmailInput);
        }

        if (InputPassword != null)
        {
            TipCtl = GetBtnComponent(InputPassword.gameObject);
            TipCtl.RegiestTipEvent(AutoGenerate.Type.TipButtonType.PasswordInput);
        }
    }

    /// <summary>
    /// Returns the EventButton on the object, adding one if it is absent, so repeated registration
    /// reuses the same component.
    /// </summary>
    protected EventButton GetBtnComponent(GameObject btn)
    {
        EventButton TipCtl = btn.GetComponent<EventButton>();
        if (TipCtl == null)
        {
            TipCtl = btn.gameObject.AddComponent<EventButton>();
        }

        return TipCtl;
    }
}
