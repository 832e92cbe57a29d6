/*
 * Popup listing the player's titles. Opening it fills the list, and an onChangePlayerInfo message
 * on the UI channel refills the list while the popup is registered. The base listener registration
 * runs before this view's own, and UnRegisterLister removes the same delegate.
 */
using UnityEngine;

[AddComponentMenu("UI/Views/ViewTitleSelection")]
class ViewTitleSelection : ViewBase
{
    public PanelPlayerTitleSelection TitleList;
    public override float ZPos
    {
        get
        {
            return -100;
        }
    }

    protected override void Init()
    {
        base.Init();
    }

    public void OpenView()
    {
        ActiveAnim(false);
        TitleList.RefreshItemsByData();
    }

    protected override void CloseView(int idx)
    {
        DeActiveAnim();
    }

    protected override void RegisterLister()
    {
        base.RegisterLister();
        MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.UI);
    }

    private void OnUIMsg(MsgBase msg)
    {
        MsgUI uiMsg = msg as MsgUI;
        if (uiMsg != null)
        {
            switch (uiMsg.msgType)
            {
                case MsgUIDefine.onChangePlayerInfo:
                    TitleList.RefreshItemsByData();
                    break;
            }
        }
    }

    protected override void UnRegisterLister()
    {
        base.UnRegisterLister();
        MsgCenter.GUICenter.RemoveListener(OnUIMsg, MsgInternalDefine.UI);
    }
}
