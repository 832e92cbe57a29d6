/*
 * Displays a reward popup with a title, a description and a list of reward items, with an optional
 * sound and star particle effect. OpenView fills the labels, finds or adds a UITable on the
 * description's parent and flags it to reposition, then fills the reward panel. Closing stops and
 * clears the particles so none remain for the next opening. The cancel button closes the view and
 * is registered for tips.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Views/ViewRewards")]
class ViewRewards : ViewBase
{
    public UILabel Title;
    public UILabel Content;
    public PanelQuestRewards RewardList;
    public ItemButton BtnCancel;
    protected UITable _table;
    public ParticleSystem Star1;
    public Transform EffectRoot;
    public UIDraggablePanel DragPanel;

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
        BtnCancel.SetBtnCallback(0, CloseView);
        RegiestTipEvent();
    }

    public void OpenView(string title, string desc, List<ItemDataBase> rewards, bool playSoundAndEffect = true)
    {
        ActiveAnim(false);
        Title.text = title;
        Content.text = desc;

        // The table is looked up once and cached in _table; if the parent has none, one is added.
        if (_table == null)
        {
            _table = Content.transform.parent.gameObject.GetComponent<UITable>();
            if (_table == null)
                _table = Content.transform.parent.gameObject.AddComponent<UITable>();
        }
        _table.repositionNow = true;
        RewardList.RefreshItemsByData(rewards, false);

        if (playSoundAndEffect)
        {
            AudioManager.Instance.PlayClip("sfx_hero_lvlup", AudioManager.AudioType.sfx, false,false);
            EffectRoot.gameObject.SetActive(true);
            Star1.Play(true);
        }
        else 
        {
            // Without the effect, the effect root is hidden so particles from an earlier opening
            // are not shown.
            EffectRoot.gameObject.SetActive(false);
        }

        // Adds a collider fitted to the description widget so NGUI can deliver touch events to it.
        NGUITools.AddWidgetCollider(Content.gameObject);
    }

    protected override void CloseView(int idx)
    {
        DeActiveAnim();
        // Passing true to Stop and Clear also affects child particle systems, and Clear removes
        // live particles at once instead of letting them fade.
        Star1.Stop(true);
        Star1.Clear(true);
    }

    private void RegiestTipEvent()
    {
        EventButton eventButton = BtnCancel.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = BtnCancel.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnQuestReceiveOK);
    }
}
