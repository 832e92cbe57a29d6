using UnityEngine;

/// <summary>
/// Tells the player a resource is short and offers the shop: submit (labelled with the shop text)
/// answers the delegate with delParam, which names the missing resource; close only hides the box.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxEnterShop")]
internal class MessageBoxEnterShop : MessageBoxBase
{
    public UILabel title;

    public UILabel message;

    public UILabel labelSubmit;

    public ItemButton btnSubmit;

    public ItemButton btnClose;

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

    public void Open(string tile, string msg, string submitText, ItemButton.OnButtonIdxPressedDelegate del, int delParam)
    {
        ActiveAnim(false, true, false);
        title.text = tile;
        message.text = msg;
        labelSubmit.text = submitText;
        _submitDel = del;
        btnSubmit.SetBtnCallback(delParam, OnSubmit);
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.EnterShop;
        }
    }
}
