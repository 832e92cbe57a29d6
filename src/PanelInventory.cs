/*
 * Drives the equipment inventory grid. RefreshItemsByData keeps the equipment that passes the
 * filter and builds one row per item, wired to the equip and sell handlers. _datas stays in the
 * same order as the grid buttons. Rows are found by comparing their inventroyType with an
 * equipment index. OnSellEquipClick asks for confirmation, then OnSellEquip sells the item and
 * removes its row. OnEquipClicked assigns equipment to the hero and recolours the old and new
 * rows.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelInventory")]
class PanelInventory : PanelGrid
{
    Role _role;
    /// <summary>
    /// Falls back to the player's current active hero info when RefreshItemsByData receives null.
    /// </summary>
    HeroInfo _hero;
    /// <summary>
    /// Kept in grid order. GetItemByEquipIdx walks _buttons up to this list's count.
    /// </summary>
    readonly List<ItemDataBase> _datas = new List<ItemDataBase>();

    [HideInInspector]
    public InventoryFilterType currFilter;

    public PanelInventoryClassBar classBar;

    public void RefreshItemsByData(HeroInfo hero, InventoryFilterType filter)
    {
        _hero = hero ?? Level.Instance.PlayerRole.CurActiveHeroInfo();
        _role = Level.Instance.PlayerRole;

        _datas.Clear();
        List<EquipmentInfo> inventoryInfos = Level.Instance.PlayerRole.InvetoryManager.GetEquipmentInfoList();

        ItemInventoryBtnData data = null;
        foreach (var inventoryInfo in inventoryInfos)
        {
            if (!inventoryInfo.IsBelongFilter(filter))
            {
                continue;
            }
            data = new ItemInventoryBtnData(inventoryInfo, _hero, OnEquipClicked, OnSellEquipClick);

            // Owner-restricted items get a second line naming the owner. It is red when
            // IsLockByHeroOnly holds for the shown hero and yellow otherwise, and each colour tag
            // is closed by [-].
            if (!string.IsNullOrEmpty(inventoryInfo.EquipOwner))
            {
                if (inventoryInfo.IsLockByHeroOnly(_hero))
                {
                    data.inventroyName = string.Format("{0}\n[FF2325]({1})[-]", data.inventroyName, Localization.instance.Get("HERO_NAME_" + inventoryInfo.EquipOwner) + Localization.instance.Get("EQUIP_TYPE_ONLY"));
                }
                else
                {
                    data.inventroyName = string.Format("{0}\n[ffff00]({1})[-]", data.inventroyName, Localization.instance.Get("HERO_NAME_" + inventoryInfo.EquipOwner) + Localization.instance.Get("EQUIP_TYPE_ONLY"));
                }
            }
            _datas.Add(data);
        }

        var viewInventory = UIManager.Instance.GetViewByType(typeof(ViewInventoryMain)) as ViewInventoryMain;
        if (viewInventory != null)
        {
            // The empty-inventory tip shows when no item passes the filter.
            viewInventory.noneEquipTips.gameObject.SetActive(_datas.Count <= 0);
        }

        RefreshItemsByData(_datas, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (var i = 0; i < data.Count; i++)
        {
            var item = _buttons[i] as ItemInventoryBtn;
            if (item == null)
            {
                continue;
            }
            item.FillData(data[i] as ItemInventoryBtnData);
            RegiestTipEvent(item, i);
        }
    }

    void OnSellEquipClick(int equipIdx)
    {
        var data = GetItemByEquipIdx(equipIdx).GetData() as ItemInventoryBtnData;
        if (data == null)
        {
            return;
        }

        var tip = string.Empty;
        var heroList = HeroUpdateManager.getHeroList();
        // The first hero found with this equipment adds a red warning line before the sell
        // question.
        foreach (HeroBase hero in heroList)
        {
            if (hero.EquipmentPackage.EquipmentIndex == equipIdx)
            {
                tip = "[ff2325]" + UtilityEx.TranTextBySymbol(Localization.instance.Get("ITEM_BEEN_EQUIPED_BY"), "&b&",Localization.instance.Get("HERO_NAME_" + hero.HeroName))+ "[-]\n";
                break;
            }
        }
        // "&b&" is replaced by the quoted equipment name.
        tip += UtilityEx.TranTextBySymbol(Localization.instance.Get("ARE_YOU_SURE_SELL"), "&b&","\"" + EquipmentInfo.GetEquipmentName((AutoGenerate.Type.EquipName)data.equipmentInfo.EquipName) + "\"");
        // The equipment index is handed back to OnSellEquip when the player confirms.
        MessageBoxManager.Instance.OpenMessageBoxCostOkCancel(Localization.instance.Get("SELL_ITEM"), tip, data.equipmentInfo.SellPrice + "",
            "Gold", data.equipmentInfo.SellPrice + "",
            "Energy", Localization.instance.Get("OKAY"),
            Localization.instance.Get("CANCEL"), OnSellEquip, equipIdx);
    }

    void OnSellEquip(int equipIdx)
    {
		var inventoryManager = _role.InvetoryManager;
		var equipmentInfo = inventoryManager.GetEquipmentInfo(equipIdx);
		if (equipmentInfo != null)
		{
			NativeBridges.LogEventWithParam(UserLogEventDefine.ITEM_SALE, "Type", ((AutoGenerate.Type.EquipName)equipmentInfo.EquipName).ToString());
		}
		inventoryManager.SellEquipmentInBagById(equipIdx);
        // The row index comes from _datas, which still holds the sold item until the removal
        // below.
        var idx = GetItemIdxByEquipedInventoryIdx(equipIdx);

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));

        // With several rows, the same index is removed from _datas and the grid so they stay
        // aligned. Selling the last row instead rebuilds with the All filter, without changing
        // currFilter.
        if (_datas.Count > 1)
        {
            _datas.RemoveAt(idx);
            RemoveItem(idx);
        }
        else
        {
            RefreshItemsByData(_hero, InventoryFilterType.All);
        }

        classBar.RefreshData();

        var viewInventory = UIManager.Instance.GetViewByType(typeof(ViewInventoryMain)) as ViewInventoryMain;
        if (viewInventory != null)
        {
            viewInventory.SetInventoryCount(inventoryManager.EquipmentCount, inventoryManager.CurrentSlot);
        }

        AudioManager.Instance.PlayClip("sfx_item_sold", AudioManager.AudioType.sfx, false, false);
    }

    /// <summary>
    /// Returns the position in _datas whose inventroyType equals the equipment index, or -1 when
    /// none does.
    /// </summary>
    int GetItemIdxByEquipedInventoryIdx(int idx)
    {
        for (var i = 0; i < _datas.Count; i++)
        {
            var data = _datas[i] as ItemInventoryBtnData;
            if (data.inventroyType == idx)
            {
                return i;
            }
        }
        return -1;
    }

    void OnEquipClicked(int idx)
    {
        var hero = _hero == null ? _role.CurActiveHero : HeroUpdateManager.GetHeroByInfo(_hero);
        if (hero == null)
        {
            return;
        }
        var inventoryManager = _role.InvetoryManager;

        var equipment = inventoryManager.GetEquipmentInfo(idx);
        // Read before the new index is assigned, so the previously equipped row can be reset
        // below.
        var preEquipmentIdx = _hero.EquipmentIndex;
        // Rejection messages are checked in order: hero-only lock first, then an EquipType of 6,
        // then the required level substituted into "&n&".
        if (!hero.CanSetEquipment(equipment))
        {
            if (equipment.IsLockByHeroOnly(hero.Info))
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("EQUIP_CANT_EQUIP_SPECIAL"), LeTextAnimatorManager.Red);
            }
            else if (equipment.EquipType == 6)
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("ITEM_CANT_EQUIP_LUCK"), LeTextAnimatorManager.Red);
            }
            else
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", UtilityEx.TranTextBySymbol(Localization.instance.Get("HINT_CLIENT_ITEM_REQUIREMENT"), "&n&",equipment.RquiredLevel+""), LeTextAnimatorManager.Red);
            }
            return;
        }

        hero.EquipmentPackage.EquipmentIndex = idx;

        // If the same item is clicked again, its row is first reset to green "EQUIP" and then set
        // to red "EQUIPED", so it ends up equipped.
        if (preEquipmentIdx >= 0)
        {
            var pre = GetItemByEquipIdx(preEquipmentIdx);
            if (pre != null)
            {
                var data = pre.GetData() as ItemInventoryBtnData;
                data.heroIcon = string.Empty;
                data.equipButtonBar = ItemInventoryBtnData.EquipBottomType.Green;
                data.equipTips = Localization.instance.Get("EQUIP");
                pre.FillData(data);
            }
        }

        var item = GetItemByEquipIdx(idx);
        if (item != null)
        {
            var itemData = item.GetData() as ItemInventoryBtnData;
            itemData.heroIcon = _hero.HeroName + "Icon";
            itemData.equipButtonBar = ItemInventoryBtnData.EquipBottomType.Red;
            itemData.equipTips = Localization.instance.Get("EQUIPED");
            item.FillData(itemData);
            // The equip sound plays only when the new row is found in the grid.
            AudioManager.Instance.PlayClip("sfx_hero_equip", AudioManager.AudioType.sfx, false, false);
        }
		var eventargs = new Dictionary<string, string>
        {
            { "Hero", _hero.HeroName + "" },
			{ "Type", ((AutoGenerate.Type.EquipName)equipment.EquipName).ToString() }
        };
		NativeBridges.LogEventWithParam(UserLogEventDefine.ITEM_EQUIP, eventargs);
    }

    /// <summary>
    /// Matches against the data each button currently holds, not against _datas.
    /// </summary>
    ItemInventoryBtn GetItemByEquipIdx(int equipedInventoryIdx)
    {
        for (var j = 0; j < _datas.Count; j++)
        {
            var data2 = (_buttons[j] as ItemInventoryBtn).GetData() as ItemInventoryBtnData;
            if (data2.inventroyType == equipedInventoryIdx)
            {
                return _buttons[j] as ItemInventoryBtn;
            }
        }
        return null;
    }

    /// <summary>
    /// type is the row index, so only the first row gets the tip event.
    /// </summary>
    protected void RegiestTipEvent(ItemInventoryBtn btn, int type)
    {
        EventButton evtBtn = null;
        if (type == 0)
        {
            evtBtn = GetBtnComponent(btn);
            evtBtn.RegiestTipEvent(TipButtonType.BtnEquipSlot1);
        }
    }

    protected EventButton GetBtnComponent(ItemInventoryBtn btn)
    {
        var evtBtn = btn.GetComponent<EventButton>();
        if (null == evtBtn)
        {
            evtBtn = btn.gameObject.AddComponent<EventButton>();
        }
        return evtBtn;
    }

    /// <summary>
    /// Picking the current filter again does nothing. A new filter rebuilds the list for the stored
    /// hero.
    /// </summary>
    public void SetCurrentClass(InventoryFilterType idx)
    {
        if (currFilter == idx)
        {
            return;
        }
        currFilter = idx;
        RefreshItemsByData(_hero, idx);
    }
}
