/*
 * Shows a popup with a quest's title, description and reward rows. OpenView fills the popup and
 * plays its opening animation, and the cancel button plays the closing animation.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Views/ViewQuestDetail")]
class ViewQuestDetail : ViewBase
{
    public override float ZPos
    {
        get
        {
            return -100;
        }
    }

    public UILabel DetailTitle;
    public UILabel DetailDesc;
    public PanelQuestRewards RewardList;
    public ItemButton BtnCancel;
    protected UITable _table;

    protected override void Init()
    {
        base.Init();
        BtnCancel.SetBtnCallback(0, CloseView);
    }

    public void OpenView(string title, string desc, List<ItemDataBase> rewards)
    {
        ActiveAnim(false, false, false);
        DetailTitle.text = title;
        DetailDesc.text = desc;
        // The UITable on the description's parent is fetched, or added if absent, only once, then
        // cached. Setting repositionNow on every opening lays out the new text.
        if (_table == null)
        {
            _table = DetailDesc.transform.parent.gameObject.GetComponent<UITable>();
            if (_table == null)
            {
                _table = DetailDesc.transform.parent.gameObject.AddComponent<UITable>();
            }
        }
        _table.repositionNow = true;
        RewardList.RefreshItemsByData(rewards, false);
        
        // Adds a collider sized to the description widget.
        NGUITools.AddWidgetCollider(DetailDesc.gameObject);
    }

    protected override void CloseView(int idx)
    {
        DeActiveAnim();
    }
}
