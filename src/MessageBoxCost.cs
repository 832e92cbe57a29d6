using UnityEngine;

/// <summary>
/// Asks the player to pay: a title, a message and the price (submitMsg beside its subIcon). Submit
/// answers the delegate with delParam; close only hides the box. An optional refresh delegate runs
/// every frame while the box is open, so a price that follows a countdown stays current, and may
/// close the box once the offer no longer applies.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxCost")]
internal class MessageBoxCost : MessageBoxBase
{
    public delegate void OnRefreshMsgContentDelegate(MessageBoxCost messageBox);

    public UILabel title;

    public UILabel message;

    public UILabel submitMsg;

    public UISprite subIcon;

    public ItemButton btnSubmit;

    public ItemButton btnClose;

    private OnRefreshMsgContentDelegate _refreshDel;

    protected override void Init()
    {
        base.Init();
        btnClose.SetBtnCallback(0, OnClose);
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

    public override void Close()
    {
        if (canClose)
        {
            _refreshDel = null;
            DeActiveAnim();
        }
    }

    public void Open(string tile, string msg, string subMsg, string icon, ItemButton.OnButtonIdxPressedDelegate del, int delParam, OnRefreshMsgContentDelegate refreshDel)
    {
        ActiveAnim(false, true, false);
        Refresh(tile, msg, subMsg);
        subIcon.spriteName = icon;
        _submitDel = del;
        _refreshDel = refreshDel;
        btnSubmit.SetBtnCallback(delParam, OnSubmit);
    }

    public void Refresh(string tile, string msg, string subMsg)
    {
        title.text = tile;
        message.text = msg;
        submitMsg.text = subMsg;
    }

    private void Update()
    {
        if (_refreshDel != null && IsActive())
        {
            _refreshDel(this);
        }
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.Cost;
        }
    }
}
