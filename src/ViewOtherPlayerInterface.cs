/*
 * Shows the overlay used while looking at another player's base. Name with title, level and fame
 * come from BattleLogManager.PlayerDetails, while gold, mana, the active hero and its equipment
 * come from Level.Instance.DefendRole. Active fills everything once, and OnUpdate refills the two
 * resource bars on each update so they follow changes. Building messages toggle the bottom
 * function toolbar: selecting a building shows it for that building, while putting one down hides
 * it and clears the selection. The return button calls Level.OnBackHome.
 */
using System;
using UnityEngine;


[AddComponentMenu("UI/Views/ViewOtherPlayerInterface")]
class ViewOtherPlayerInterface : ViewBase
{
	public PanelBuildingFuncToolBar	buildingFuncToolBar;
	public UILabel 					playerName;
    public UILabel                  playerLv;
    public UILabel                  playerFame;
    public ItemProgressBar          goldResource;
    public ItemProgressBar          manaResource;
    public ItemButton				btnReturnHome;
    public UISprite                 HeroIcon;
    public UILabel                  HeroLv;
    public UISprite                 EquipmentIcon;
    public ItemInventoryInfo        itemInventoryInfo;
    public ItemButton               btnEquipmentSel;

    /// <summary>
    /// Sits at z -20, counts as a main view, needs anchor updates and shows no background.
    /// </summary>
    public override float ZPos
    {
        get { return -20f; }
    }

    protected override bool NeedAnchorUpdate()
    {
        return true;
    }

    public override bool IsMain()
    {
        return true;
    }

    protected override void Init()
    {
        base.Init();
        // The toolbar starts hidden until Active or a building message shows it.
        buildingFuncToolBar.DeActive();
		btnReturnHome.SetBtnCallback( 0, OnReturnHome );
    }

    private void OnReturnHome( int idx )
    {
        Level.OnBackHome(false);
    }

    private void OnSelEquip(int idx)
    {
        // Bound only in Active, when the hero has equipment; it calls Hide(false) on the equipment
        // detail panel.
        itemInventoryInfo.Hide(false);
    }

    public override bool IsShowBackground()
    {
        return false;
    }

	public override void Active( bool bSwitchView = true )
	{
		base.Active (bSwitchView);
        // Active shows the toolbar and refreshes it with no building argument, whereas
        // ShowBuildingFuncToolBar passes the selected building.
        buildingFuncToolBar.Active();
        buildingFuncToolBar.RefreshItemsByData();

		// The player name is combined with the current title in the two-line bracketed style.
		playerName.text = TitleManager.FillPlayerNameWithTitle( BattleLogManager.Instance.PlayerDetails.NickName, 
                                                                BattleLogManager.Instance.PlayerDetails.CurrTitle, 
                                                                TitleManager.FillStyle.TwoLineWithBrackets );		
        playerLv.text = BattleLogManager.Instance.PlayerDetails.level.ToString();
        playerFame.text = BattleLogManager.Instance.PlayerDetails.fame.ToString();
        // Capacity is passed before the current amount; OnUpdate repeats these same two calls.
        goldResource.FillData(string.Empty, null, Level.Instance.DefendRole.ResourceManager.GoldCapacity, Level.Instance.DefendRole.ResourceManager.Gold, ItemProgressBar.ProgressType.Money, ItemProgressBar.TextSuffixFormat.Current, true);
        manaResource.FillData(string.Empty, null, Level.Instance.DefendRole.ResourceManager.ManaCapacity, Level.Instance.DefendRole.ResourceManager.Mana, ItemProgressBar.ProgressType.Money, ItemProgressBar.TextSuffixFormat.Current, true);
        // Without an active hero, both the hero and equipment sections are hidden. With a hero,
        // the equipment section appears only if EquipmentIndex resolves to an item in the
        // inventory.
        if (Level.Instance.DefendRole.CurActiveHeroInfo() != null)
        {
            HeroInfo hero = Level.Instance.DefendRole.CurActiveHeroInfo();
            HeroIcon.transform.parent.gameObject.SetActive(true);
            // The sprite name is the hero name enum's text followed by "Icon".
            HeroIcon.spriteName = ((AutoGenerate.Type.HeroName) hero.HeroName) + "Icon";
            HeroLv.text = Localization.instance.Get("HERO_LEVEL") + hero.Level;
            if (Level.Instance.DefendRole.InvetoryManager.GetEquipmentInfo(hero.EquipmentIndex) != null)
            {
                EquipmentInfo equip = Level.Instance.DefendRole.InvetoryManager.GetEquipmentInfo(hero.EquipmentIndex);
                EquipmentIcon.transform.parent.gameObject.SetActive(true);
                AutoGenerate.Type.EquipName name = (AutoGenerate.Type.EquipName) equip.EquipName; 
                EquipmentIcon.spriteName = EquipmentInfo.GetIconNameFromNameType(equip.EquipName);
                itemInventoryInfo.FillData(equip);
                // The selection callback is set only in this branch, so with no equipment the
                // button keeps whatever callback it had before.
                btnEquipmentSel.SetBtnCallback(0, OnSelEquip);
            }
            else
            {
                EquipmentIcon.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            HeroIcon.transform.parent.gameObject.SetActive(false);
            EquipmentIcon.transform.parent.gameObject.SetActive(false);

        }
        // The detail panel starts hidden on every activation, whichever branch ran above.
        itemInventoryInfo.gameObject.SetActive(false);
	}

	void ShowBuildingFuncToolBar( ActorBase building )
	{
		// A null building clears the stored selection and hides the toolbar; otherwise the toolbar
		// is shown for that building.
		if ( building == null )
		{
			buildingFuncToolBar.ClearSelBuilding();		// 清除保存的选中建筑物数据
			buildingFuncToolBar.DeActive();
			return;
		}

		buildingFuncToolBar.Active();
		buildingFuncToolBar.RefreshItemsByData( building );
	}

    protected override void RegisterLister()
    {
        // Paired with UnRegisterLister, which removes the same handler.
        MsgCenter.GUICenter.AddListener(OnBuildingMsg, MsgInternalDefine.Building);
    }

    protected override void UnRegisterLister()
    {
        MsgCenter.GUICenter.RemoveListener(OnBuildingMsg, MsgInternalDefine.Building);
    }

    protected override void OnUpdate()
    {
        goldResource.FillData(string.Empty, null, Level.Instance.DefendRole.ResourceManager.GoldCapacity, Level.Instance.DefendRole.ResourceManager.Gold, ItemProgressBar.ProgressType.Money, ItemProgressBar.TextSuffixFormat.Current, true);
        manaResource.FillData(string.Empty, null, Level.Instance.DefendRole.ResourceManager.ManaCapacity, Level.Instance.DefendRole.ResourceManager.Mana, ItemProgressBar.ProgressType.Money, ItemProgressBar.TextSuffixFormat.Current, true);
    }

    private void OnBuildingMsg(MsgBase msg)
    {
        // Unity's overloaded null check is true once the view is destroyed, so late messages are
        // ignored.
        if (this == null)
        {
            return;
        }

        var m = msg as MsgBuilding;
        if (m != null)
        {
            switch (m.msgType)
            {
                case MsgBuildingDefine.PutingDown:
                    {
                        ShowBuildingFuncToolBar(null);
                    }
                    break;
                // msgBody is cast with as, so a body that is not an ActorBase becomes null and
                // hides the toolbar the same way PutingDown does.
                case MsgBuildingDefine.Select:
                    {
                        //设置底部平台的功能菜单
                        ShowBuildingFuncToolBar(m.msgBody as ActorBase);
                    }
                    break;
            }
        }
    }
}
