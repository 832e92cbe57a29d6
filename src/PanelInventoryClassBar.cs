/*
 * Builds the inventory filter bar: one button per InventoryFilterType, each showing an icon, a
 * localized name and how many of the player's equipment items match it. Init creates the button
 * data once. RefreshData then recounts the equipment, sets each button's quantity and state and
 * pushes the list into the grid. Clicking a button sends the chosen filter to panelInventory and
 * refreshes the bar so the selection moves. Counts are rebuilt from the player role's inventory
 * each time SortedCount is read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AutoGenerate.Type;

[AddComponentMenu("UI/Panels/PanelInventoryClassBar")]
class PanelInventoryClassBar : PanelGrid
{
    /// <summary>
    /// Static, so it is shared by every instance of this panel. It is set true by Init and false
    /// after each recount.
    /// </summary>
    public static bool SortedInfoDirty = true;

    public PanelInventory panelInventory;
    /// <summary>
    /// Enum.GetValues returns the values ordered by their numeric value, so the buttons follow that
    /// order.
    /// </summary>
    protected static readonly InventoryFilterType[] FilterTypes = System.Enum.GetValues(typeof(InventoryFilterType)) as InventoryFilterType[];
    protected List<ItemDataBase> datas = new List<ItemDataBase>();
    private Dictionary<InventoryFilterType, int> sortedCount = new Dictionary<InventoryFilterType, int>();
    /// <summary>
    /// Each read recounts the inventory before returning the dictionary. RefreshData reads it once
    /// per filter, so one refresh recounts the list once for every button.
    /// </summary>
    public Dictionary<InventoryFilterType, int> SortedCount
    {
        get
        {
            RecalculateSortedEquipmentList();
            return sortedCount;
        }
    }

    /// <summary>
    /// An item can match several filters and adds one to each it matches. For example, an item
    /// matching HeroHp and TroopDps raises both counts, while All always equals the list length.
    /// </summary>
    private void RecalculateSortedEquipmentList()
    {
        Role hero = Level.Instance.PlayerRole;
        List<EquipmentInfo> list = hero.InvetoryManager.GetEquipmentInfoList();

        // Zeroing every enum value first makes sure each key exists. It also leaves filters with
        // no branch below at zero, apart from All.
        foreach (InventoryFilterType type in FilterTypes)
        {
            sortedCount[type] = 0;
        }

        sortedCount[InventoryFilterType.All] = list.Count;
        foreach (EquipmentInfo info in list)
        {
            if (info.IsBelongFilter(InventoryFilterType.HeroHp))
                sortedCount[InventoryFilterType.HeroHp]++;
            if (info.IsBelongFilter(InventoryFilterType.HeroDps))
                sortedCount[InventoryFilterType.HeroDps]++;
            if (info.IsBelongFilter(InventoryFilterType.TroopHp))
                sortedCount[InventoryFilterType.TroopHp]++;
            if (info.IsBelongFilter(InventoryFilterType.TroopDps))
                sortedCount[InventoryFilterType.TroopDps]++;
            if (info.IsBelongFilter(InventoryFilterType.AddLuck))
                sortedCount[InventoryFilterType.AddLuck]++;
            if (info.IsBelongFilter(InventoryFilterType.Special))
                sortedCount[InventoryFilterType.Special]++;
        }

        SortedInfoDirty = false;
    }

    /// <summary>
    /// Dictionary.Add throws on an existing key, so sortedCount must be empty when this runs. Every
    /// filter gets a data entry here, including All.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        datas.Clear();
        for (int i = 0; i < FilterTypes.Length; i++)
        {
            sortedCount.Add(FilterTypes[i], 0);
            datas.Add(
                new InvetoryClassData()
                {
                    FilterType = FilterTypes[i],
                    icon = GetFilterIconSpriteName(FilterTypes[i]),
                    name = GetFilterName(FilterTypes[i]),
                    onClicked = OnClassClick
                }
            );
        }

        SortedInfoDirty = true;
    }

    /// <summary>
    /// Each filter needs a case here. Any other value reaches the default branch and throws, which
    /// would abort Init.
    /// </summary>
    private string GetFilterIconSpriteName(InventoryFilterType filterType)
    {
        switch (filterType)
        {
            case InventoryFilterType.All:
                return "Inventory";
            case InventoryFilterType.HeroHp:
                return "praise_of_elf_icon";
            case InventoryFilterType.HeroDps:
                return "judge_of_valkyrie_icon";
            case InventoryFilterType.TroopDps:
                return "spiders_bite_icon";
            case InventoryFilterType.TroopHp:
                return "shell_nerubis_icon";
            case InventoryFilterType.Special:
                return "azuresong_mageblade_icon";
            case InventoryFilterType.AddLuck:
                return "big_rabbits_paw_icon";
            default:
                {
                    throw new Exception("the type can not be found" + filterType);
                }
        }
    }

    /// <summary>
    /// Must cover the same filters as GetFilterIconSpriteName. A filter with no case throws during
    /// Init.
    /// </summary>
    private string GetFilterName(InventoryFilterType filterType)
    {
        switch (filterType)
        {
            case InventoryFilterType.All:
                return Localization.instance.Get("ALL");
            case InventoryFilterType.HeroHp:
                return Localization.instance.Get("HP");
            case InventoryFilterType.HeroDps:
                return Localization.instance.Get("DPS");
            case InventoryFilterType.TroopDps:
                return Localization.instance.Get("DPS_BUFF");
            case InventoryFilterType.TroopHp:
                return Localization.instance.Get("HP_BUFF");
            case InventoryFilterType.Special:
                return Localization.instance.Get("ClASS_SPECIAL");
            case InventoryFilterType.AddLuck:
                return Localization.instance.Get("LUCK");
            default:
                {
                    throw new Exception("the type can not be found" + filterType);
                }
        }
    }

    /// <summary>
    /// The selected state wins over the empty state. The filter currently chosen in panelInventory
    /// shows as Selected even if its count is 0, and any other filter with a count of 0 or less is
    /// Invalidate.
    /// </summary>
    public void RefreshData()
    {
        foreach (ItemDataBase data in datas)
        {
            InvetoryClassData classData = data as InvetoryClassData;
            classData.quantity = SortedCount[classData.FilterType];
            if (panelInventory.currFilter == classData.FilterType)
            {
                classData.state = InvetoryClassData.State.Selected;
            }
            else if (classData.quantity <= 0)
            {
                classData.state = InvetoryClassData.State.Invalidate;
            }
            else
            {
                classData.state = InvetoryClassData.State.Normal;
            }
        }
        RefreshItemsByData(datas, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Data index i is matched to button index i, so the grid must hold at least as many
            // buttons as entries. Entries whose button is not an InventoryClassItemBtn are
            // skipped.
            InventoryClassItemBtn btn = _buttons[i] as InventoryClassItemBtn;
            if (btn == null) continue;
            btn.FillData(data[i] as InvetoryClassData);
        }
    }

    /// <summary>
    /// The int is cast straight to InventoryFilterType, so it must be that enum's numeric value.
    /// </summary>
    protected void OnClassClick(int idx)
    {
        panelInventory.SetCurrentClass((InventoryFilterType)idx);
        RefreshData();
    }
}
