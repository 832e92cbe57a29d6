/*
 * Shows a dialog with a title, a message, and either an Ok/Cancel pair or a single centered Ok
 * button; MessageBoxManager drives it from its queue. Open picks the layout from whether the
 * cancel text is empty. Ok presses go through the base OnSubmit with delParam. Cancel presses and
 * Close both pass through OnClose, which hides the box only while canClose is set.
 */
using UnityEngine;

[AddComponentMenu("UI/MessageBox/MessageBoxOkCancel")]
internal class MessageBoxOkCancel : MessageBoxBase
{
    public UILabel title;

    public UILabel message;

    public ItemButton btnOk;

    public ItemButton btnCancel;

    public ItemButton btnOkCenter;

    public UILabel labelOk;

    public UILabel labelCancel;

    public UILabel labelOkCenter;

    protected override void Init()
    {
        base.Init();
        // Cancel is wired once at init with index 0. Ok buttons are rewired on each Open, since
        // their delParam changes.
        btnCancel.SetBtnCallback(0, OnClose);
    }

    public override float ZPos
    {
        get
        {
            return -200f;
        }
    }

    /// <summary>
    /// Gate used by OkCancleCantClose. While canClose is false, neither Cancel nor Close hides the
    /// box.
    /// </summary>
    private void OnClose(int idx)
    {
        if (canClose)
        {
            DeActiveAnim();
        }
    }

    public void Open(string tile, string msg, string ok, string cancel, ItemButton.OnButtonIdxPressedDelegate del, int delParam)
    {
        ActiveAnim(false, true, false);
        title.text = tile;
        message.text = msg;
        // An empty cancel text selects the single-button layout and hides the pair. Otherwise the
        // center button is hidden and the pair is shown.
        if (cancel.Equals(string.Empty))
        {
            btnOk.gameObject.SetActive(false);
            btnCancel.gameObject.SetActive(false);
            if (!btnOkCenter.gameObject.activeSelf)
            {
                btnOkCenter.gameObject.SetActive(true);
            }
            _submitDel = del;
            btnOkCenter.SetBtnCallback(delParam, OnSubmit);
            labelOkCenter.text = ok;
        }
        else
        {
            btnOkCenter.gameObject.SetActive(false);
            if (!btnOk.gameObject.activeSelf)
            {
                btnOk.gameObject.SetActive(true);
            }
            if (!btnCancel.gameObject.activeSelf)
            {
                btnCancel.gameObject.SetActive(true);
            }
            _submitDel = del;
            btnOk.SetBtnCallback(delParam, OnSubmit);
            labelOk.text = ok;
            labelCancel.text = cancel;
        }
        // Records that a popup appeared while an event is running, so EventState can take it into
        // account.
        if (EventManage.Instance.GetEventRun)
        {
            EventState.Instance.SetIsMessageBoxPop = true;
        }
    }

    public void RefreshMeg(string tile, string msg)
    {
        title.text = tile;
        message.text = msg;
    }

    public override void Close()
    {
        OnClose(0);
    }

    /// <summary>
    /// Also reported by boxes opened for OkCancleCantClose, since both types share this prefab.
    /// </summary>
    public override MessageBoxManager.MessageBoxType BoxType
    {
        get
        {
            return MessageBoxManager.MessageBoxType.OkCancel;
        }
    }
}
