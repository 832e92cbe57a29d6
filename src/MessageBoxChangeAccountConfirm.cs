using UnityEngine;

/// <summary>
/// Warns that the game on this device is bound to no account and is lost when the player switches
/// to the account just logged in. Confirm switches and restarts the game; cancel keeps the current
/// game.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxChangeAccountConfirm")]
internal class MessageBoxChangeAccountConfirm : MessageBoxBase
{
    public UILabel message;

    public ItemButton btnConfirm;

    public ItemButton btnCancel;

    private string _email;

    private long _pgid;

    protected override void Init()
    {
        base.Init();
        btnCancel.SetBtnCallback(0, OnClose);
        btnConfirm.SetBtnCallback(0, OnConfirm);
    }

    public override float ZPos
    {
        get
        {
            return -200f;
        }
    }

    private void OnClose(int idx)
    {
        Close();
    }

    /// <summary>
    /// The password was checked by the login that led here; only the account it proved is kept.
    /// </summary>
    public void Open(string email, long pgid, string password)
    {
        _email = email;
        _pgid = pgid;
        ActiveAnim(false, true, false);
        message.text = UtilityEx.TranTextBySymbol(Localization.instance.Get("SWITCH_ACCOUNT_WARNING"), "&b&", email);
    }

    private void OnConfirm(int idx)
    {
        DeActive();
        LoadManager.ChangeAccountAndRestartGame(_email, _pgid);
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.SwitchAccountWarning;
        }
    }
}
