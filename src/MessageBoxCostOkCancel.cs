using UnityEngine;

/// <summary>
/// A yes/no box that shows two amounts beside their icons, e.g. the gold and mana a sale brings.
/// OK answers the delegate with delParam; cancel only hides the box.
/// </summary>
[AddComponentMenu("UI/MessageBox/MessageBoxCostOkCancel")]
internal class MessageBoxCostOkCancel : MessageBoxBase
{
    public UILabel title;

    public UILabel message;

    public UILabel subMsg1;

    public UISprite subIcon1;

    public UILabel subMsg2;

    public UISprite subIcon2;

    public UILabel labelOk;

    public UILabel labelCancel;

    public ItemButton btnOk;

    public ItemButton btnCancel;

    protected override void Init()
    {
        base.Init();
        btnCancel.SetBtnCallback(0, OnClose);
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
    /// An empty amount hides its line.
    /// </summary>
    public void Open(string tile, string msg, string sub1, string icon1, string sub2, string icon2, string ok, string cancel, ItemButton.OnButtonIdxPressedDelegate del, int delParam)
    {
        ActiveAnim(false, true, false);
        title.text = tile;
        message.text = msg;
        SetAmount(subMsg1, subIcon1, sub1, icon1);
        SetAmount(subMsg2, subIcon2, sub2, icon2);
        labelOk.text = ok;
        labelCancel.text = cancel;
        _submitDel = del;
        btnOk.SetBtnCallback(delParam, OnSubmit);
    }

    private static void SetAmount(UILabel label, UISprite icon, string amount, string iconName)
    {
        bool show = !string.IsNullOrEmpty(amount);
        label.gameObject.SetActive(show);
        icon.gameObject.SetActive(show);
        label.text = amount;
        icon.spriteName = iconName;
    }

    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.CostOkCancel;
        }
    }
}
