using UnityEngine;

/// <summary>
/// Asks a new player for a nickname once the tutorial reaches it. The view cannot be closed
/// without a valid name; the name is kept and sent to the server.
/// </summary>
[AddComponentMenu("UI/Views/ViewFirstNickName")]
class ViewFirstNickName : ViewBase
{
    public UIInput inputName;
    public ItemButton btnOk;

    protected override void Init()
    {
        base.Init();
        btnOk.SetBtnCallback(0, OnOk);
        if (btnClose != null)
        {
            btnClose.gameObject.SetActive(false);
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();
        inputName.text = string.Empty;
    }

    private void OnOk(int idx)
    {
        string nickName = inputName.text == null ? string.Empty : inputName.text.Trim();
        if (!UtilityEx.CheckInputNameValid(nickName))
        {
            return;
        }
        Level.Instance.PlayerRole.NickName = nickName;
        var req = new Message.CgChangeNickName();
        req.PlayerId = MapDataCollection.PlayerId;
        req.NickName = nickName;
        NetMessageCenter.Instance.SendMessageImmediately(req);
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
        CloseView(0);
    }
}
