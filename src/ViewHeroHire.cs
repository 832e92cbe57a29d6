/*
 * Shows the hero hiring screen for a shrine building. OpenView stores the shrine and an optional
 * hero to focus, then plays the show animation. RefreshView fills the hero buttons from the player
 * and the shrine, then scrolls to the focused hero, or to the player's active hero when none was
 * given. A summon-success building message refreshes the buttons again, and every update copies
 * the player's crystal, mana and gold into the labels.
 */
using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// 英雄雇佣界面
/// </summary>
[AddComponentMenu("UI/Views/ViewHeroHire")]
class ViewHeroHire : ViewBase
{
    public PanelHeroButtons heroButtons;
    public UILabel crystalLabel;
    public UILabel goldLabel;
    public UILabel energyLabel;

    private BuildingShrine _shrine;
    private int _focusHero;

    protected override void Init()
    {
        base.Init();
        btnClose.SetBtnCallback(0, CloseView);

        RegiestTipEvent();
    }

    public override bool IsShowBackground()
    {
        return !ItemAdjusterBase.Is3and2Resolution();
    }

    protected override void RegisterLister()
    {
        MsgCenter.GUICenter.AddListener(OnBuildingMsg, MsgInternalDefine.Building);
    }

    protected override void UnRegisterLister()
    {
        MsgCenter.GUICenter.RemoveListener(OnBuildingMsg, MsgInternalDefine.Building);
    }

    private void OnBuildingMsg(MsgBase msg)
    {
        // Unity's overloaded == reports a destroyed component as null, so a message arriving after
        // the view is destroyed is ignored.
        if (this == null)
        {
            return;
        }

        if(msg is MsgBuilding) {
            MsgBuilding msgBuilding = msg as MsgBuilding;
            switch (msgBuilding.msgType)
            {
                case MsgBuildingDefine.SummonSuccess:
                // The extra true argument is passed only on this refresh after a successful
                // summon.
                heroButtons.RefreshItemsByData(Level.Instance.PlayerRole, _shrine, true);
                    break;
            }
        }
    }

    public void OpenView(BuildingShrine shrine, int focusHero = -1)
    {
        // The default -1 means no explicit focus, and RefreshView then falls back to the active
        // hero.
        _focusHero = focusHero;
        _shrine = shrine;
        ActiveAnim(true);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        heroButtons.RefreshItemsByData(Level.Instance.PlayerRole, _shrine);
        if (_focusHero == -1)
        {
            HeroBase hero = Level.Instance.PlayerRole.CurActiveHero;
            if (hero != null)
            {
                // The hero's enum value minus one is used as the button index, so value 3 jumps to
                // item 2; with no active hero no jump is set.
                heroButtons.jumpToItemNow = (int)hero.HeroName - 1;
            }
        }
        else
        {
            heroButtons.jumpToItemNow = _focusHero - 1;
        }
    }

    public ItemBase GetFocusHeroButton(int heroType)
    {
        // Zero and negative types return null without asking the panel.
        if (heroType <= 0)
        {
            return null;
        }
        return heroButtons.GetHeroButton(heroType);
    }

    protected override void OnUpdate()
    {
        crystalLabel.text = Level.Instance.PlayerRole.Crystal + "";
        energyLabel.text = Level.Instance.PlayerRole.ResourceManager.Mana + "";
        goldLabel.text = Level.Instance.PlayerRole.ResourceManager.Gold + "";
    }

    void RegiestTipEvent()
    {

        EventButton eventButton = btnClose.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnClose.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(TipButtonType.BtnHeroBack);
    }

    public override void OnActiveAnimatinStart()
    {
        base.OnActiveAnimatinStart();
        // The button panel stays disabled while the show animation plays and is re-enabled in
        // OnActiveAnimationFinish.
        heroButtons.EnableUiPanel(false);
    }

    public override void OnActiveAnimationFinish()
    {
        base.OnActiveAnimationFinish();
        heroButtons.EnableUiPanel(true);
    }
}
