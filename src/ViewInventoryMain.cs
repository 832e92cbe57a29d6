/*
 * Drives the inventory screen. It shows how many equipment slots are used against the current slot
 * limit and lists items for the selected hero through the inventory panel, filtered to all types.
 * It also lets the player buy one more slot with crystals. Buying runs as a chain: the expand
 * button checks the limit, a cost dialog confirms, Expand fills the shared crystal cost context
 * and charges, and the purchase callback raises the slot count and redraws the counter. Closing
 * refreshes an open gamble view, then leaves by one of three routes chosen by game mode and
 * UIManager.NeedReturn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AutoGenerate.Type;
using Message;

[AddComponentMenu("UI/Views/ViewInventoryMain")]
class ViewInventoryMain : ViewBase
{
    public PanelInventory inventoryMain;
    public PanelInventoryClassBar classBar;
    public UILabel labelTitle;
    public UILabel labelQuantity;
    public ItemButton btnExpandBag;
    public UILabel noneEquipTips;

    [HideInInspector]
    public HeroInfo _selHero;             // 当前可以装备的英雄

    public override float ZPos
    {
        get { return -100f; }
    }

    public override bool IsShowBackground()
    {
        // The background is shown on every resolution except the one Is3and2Resolution reports.
        return !ItemAdjusterBase.Is3and2Resolution();
    }

    protected override void Init()
    {
        base.Init();
        // Both buttons are wired with index 0, which their handlers ignore, and RegiestTipEvent
        // then attaches tip events to both.
        btnClose.SetBtnCallback(0, OnClose);
        RegiestTipEvent();
        btnExpandBag.SetBtnCallback(0, OnExpandClick);
    }

    void OnClose(int idx)
    {
        ViewGamble viewGamble = UIManager.Instance.GetViewByType(typeof (ViewGamble)) as ViewGamble;
        if (viewGamble != null && viewGamble.gameObject.activeSelf)
        {
            viewGamble.RefreshView();
        }

        BackHome(0);
    }

    void BackHome(int idx)
    {
        // In Attack mode the gamble view is refreshed even when inactive and the view closes
        // directly, without consulting NeedReturn.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            //仅用作国战回退，层级关系异常，需要点击两次才回退
            var viewGamble = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
            if (viewGamble != null)
            {
                viewGamble.RefreshView();
            }
            CloseView(0);
        }
        else if(UIManager.Instance.NeedReturn())
        {
            UIManager.Instance.ReturnView();
        } 
        else 
        { 
            CloseView(0);
        }
    }

    protected override bool EnableShowHideAnimation
    {
        get { return true; }
    }

    private void OnBoughtExpand()
    {
        InventoryManager manager = Level.Instance.PlayerRole.InvetoryManager;

        Dictionary<string, string> cParam = new Dictionary<string, string>();
        // The logged Num is the slot count before the increment. With 30 slots the event carries
        // "30", and the counter then shows EquipmentCount/31.
        cParam["Num"] = manager.CurrentSlot.ToString();
        NativeBridges.LogEventWithParam(UserLogEventDefine.ITEM_BUY_SLOT, cParam);
        manager.CurrentSlot++;
        SetInventoryCount(manager.EquipmentCount, manager.CurrentSlot);
    }

    private void OnExpandClick(int idx)
    {
        InventoryManager inventoryManager = Level.Instance.PlayerRole.InvetoryManager;
        // At the maximum, a red screen text appears and no dialog opens. Otherwise the dialog
        // shows the crystal cost and calls Expand on confirm.
        if (!inventoryManager.CanExpand())
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",Localization.instance.Get("HINT_CLIENT_INVENTORY_MAX_LEVEL"),LeTextAnimatorManager.Red,false, 0);
        }
        else
        {
            MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("EXPAND_YOUR_INVENTORY"),
                                                          Localization.instance.Get("ARE_YOU_SURE_EXPAND"),
                                                          inventoryManager.GetExpandCostCrystal().ToString(),
                                                          "Crystal", Expand, 0);
        }
    }

    private void Expand(int idx)
    {
        InventoryManager inventoryManager = Level.Instance.PlayerRole.InvetoryManager;

        // The static cost context is set before CrystalCost runs, tagging this charge as a normal
        // storage-count purchase. OnBoughtExpand is only passed as the callback, so the slot count
        // is not changed in this method.
        ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.normal;
        ResourceManager.costCrystalsContex.normalCostType = RecordMessageEncoder.CostCrystalsType.BuyEquipmentStorageCount;

        Level.Instance.PlayerRole.ResourceManager.
            CrystalCost(inventoryManager.GetExpandCostCrystal(), OnBoughtExpand);
    }

    public void SetInventoryCount(int count, int total)
    {
        // The title is chosen by comparing count with manager.CurrentSlot. With 31 items and 31
        // slots the label reads "31/31" and the title is INVENTORY_FULL; with 30 items it is
        // INVENTORY.
        labelQuantity.text = count + "/" + total;
        InventoryManager manager = Level.Instance.PlayerRole.InvetoryManager;
        if (count >= manager.CurrentSlot)
        {
            labelTitle.text = Localization.instance.Get("INVENTORY_FULL");
        }
        else
        {
            labelTitle.text = Localization.instance.Get("INVENTORY");
        }
    }

    // 打开界面显示指定英雄装备
    public void OpenView(HeroInfo hero = null)
    {
        // A null hero is allowed and is passed on to the item list in RefreshView. If the view is
        // already active, only the stored hero changes; no animation starts here.
        _selHero = hero;
        if (!gameObject.activeSelf)
        {
            ActiveAnim(true);
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();

        Role playerRole = Level.Instance.PlayerRole;
        InventoryManager im = playerRole.InvetoryManager;
        int count = im.GetEquipmentsCount();
        SetInventoryCount(count, im.CurrentSlot);
        if (count >= im.CurrentSlot)
        {
            labelTitle.text = Localization.instance.Get("INVENTORY_FULL");
        }
        else
        {
            labelTitle.text = Localization.instance.Get("INVENTORY");
        }
        
        // Each refresh resets the filter to All, so a filter chosen earlier does not carry over to
        // the next refresh.
        inventoryMain.currFilter = InventoryFilterType.All;
        inventoryMain.RefreshItemsByData(_selHero, InventoryFilterType.All);
        classBar.RefreshData();
    }

    void OnDelGetInventry(EquipmentInfo newequipment)
    {
        if (newequipment != null)
        {
            Debug.LogWarning("get the equip " + (AutoGenerate.Type.EquipName)newequipment.EquipName );
        }
        else
        {
            Debug.Log("empty");
        }

    }

    void RegiestTipEvent()
    {
        // Each button gets an EventButton added if it lacks one, so the tip registration that
        // follows always has a component to call.
        var evBackHome = btnClose.GetComponent<EventButton>();
        if (evBackHome == null)
        {
            evBackHome = btnClose.gameObject.AddComponent<EventButton>();
        }
        evBackHome.RegiestTipEvent( AutoGenerate.Type.TipButtonType.BtnInventoryBack );

        var evBtnExpand = btnExpandBag.GetComponent<EventButton>();
        if ( evBtnExpand == null )
        {
            evBtnExpand = btnExpandBag.gameObject.AddComponent<EventButton>();
        }
        evBtnExpand.RegiestTipEvent( AutoGenerate.Type.TipButtonType.BtnBuyExpand );
    }

    public override void OnActiveAnimatinStart()
    {
        base.OnActiveAnimatinStart();
        // The item panel is disabled while the show animation plays and is re-enabled in
        // OnActiveAnimationFinish.
        inventoryMain.EnableUiPanel(false);
    }

    public override void OnActiveAnimationFinish()
    {
        base.OnActiveAnimationFinish();
        inventoryMain.EnableUiPanel(true);
    }
}
