/*
 * Shows a building's statistics as a list of progress bars. RefreshItemsByData(building) remembers
 * the building, picks its concrete class from its BuildingType value and reads the property row
 * for its current level. It builds one ItemProcessBarData per shown statistic and passes the list
 * to the two-argument RefreshItemsByData overload. FillDataByItemData copies each entry onto the
 * progress-bar item at the same index. While the component is enabled it listens for clan
 * messages, and it redraws from the remembered building when clan troops are refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

[AddComponentMenu("UI/Panels/PanelAttributeList")]
class PanelAttributeList : PanelGrid
{
    /// <summary>
    /// The building passed to the last RefreshItemsByData call, and the only state OnMsg reads. It
    /// is null until the first call and is not cleared in OnDisable, so a message received after
    /// re-enabling still redraws the earlier building.
    /// </summary>
    private BuildingBase _shownBuilding;

    /// <summary>
    /// Adds no setup of its own beyond the PanelGrid initialisation.
    /// </summary>
    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Registers OnMsg on the UIClan channel each time the component is enabled. OnDisable removes
    /// it with the same method and channel, so a disabled panel receives no clan messages.
    /// </summary>
    void OnEnable()
    {
        MsgCenter.GUICenter.AddListener((OnMsgDelegate)OnMsg, MsgInternalDefine.UIClan);
    }

    private void OnDisable()
    {
        MsgCenter.GUICenter.RemoveListener((OnMsgDelegate)OnMsg, MsgInternalDefine.UIClan);
    }

    /// <summary>
    /// Unity's overloaded equality makes `this == null` true for a destroyed component, so a
    /// message that still reaches a destroyed panel returns before touching any fields. Messages
    /// that are not UIClanMsg become null through the `as` cast and are ignored.
    /// </summary>
    private void OnMsg(MsgBase msg)
    {
        if (this == null) { return; }
        UIClanMsg data = msg as UIClanMsg;

        // All four conditions must hold. The alliance-center case reads its troop row from the
        // player's clan manager instead of from the building, so a clan troop refresh is the event
        // that makes that row stale.
        if (data != null && data.msgType == MsgUIClanDefine.ClanTroopsRefreshed
            && _shownBuilding != null && (BuildingType)_shownBuilding.BuildingType == BuildingType.AllianceCenter)
        {
            // This redraws only when the panel last showed an alliance center, so other
            // buildings' rows are left as they are.
            RefreshItemsByData(_shownBuilding);
        }
    }

    /// <summary>
    /// Rebuilds every row for one building. The building must be non-null, because its BuildingType
    /// is read at once. Its runtime class must also match that type value: each case casts with
    /// `as`, and a mismatch gives null, so the GetPropertyData call that follows throws. The field
    /// is stored before the switch, so a building whose type has no case is still remembered even
    /// though the method then throws.
    /// </summary>
    public void RefreshItemsByData(BuildingBase building)
    {
        _shownBuilding = building;
        List<ItemDataBase> datas = new List<ItemDataBase>();
        // The hit-point row is created once, before the switch. Every case fills it from its own
        // property row and adds it first, so row 0 is always hit points. Its maximum is Hitpoints
        // at the building's current level and its value is the building's live Hp.
        ItemProcessBarData hpdata = new ItemProcessBarData();
        hpdata.spriteName = "Hp";
        hpdata.lableText = Localization.instance.Get("INFO_HP");
        // BuildingType is stored as a number on the building and cast to the enum here to choose
        // the case.
        BuildingType buildingType = (BuildingType)building.BuildingType;
        switch (buildingType)
        {
            case BuildingType.Main:

                {
                    var inBuilding = building as BuildingMain;
                    // Each case reads the property row for the building's current level, and the
                    // bar maxima come from that row. A level change is only reflected after this
                    // method runs again.
                    MainBuildingProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);

                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var golddata = new ItemProcessBarData();
                    golddata.spriteName = "StoreGoldIcon";
                    golddata.lableText = Localization.instance.Get("INFO_GOLD_STORAGE");
                    golddata.maxValue = pro.GoldCapacity;
                    // Convert.ToInt32 rounds a fractional value to the nearest integer, with ties
                    // to even, while the (int) casts in the storage cases truncate. For a stored
                    // amount of 99.6 this row shows 100 and the GoldStorage row shows 99.
                    golddata.curValue = Convert.ToInt32(inBuilding.Gold);

                    datas.Add(golddata);

                    var energydata = new ItemProcessBarData();
                    energydata.spriteName = "StoreEnergyIcon";
                    energydata.lableText = Localization.instance.Get("INFO_ENERGY_STORAGE");
                    energydata.maxValue = pro.ManaCapacity;
                    energydata.curValue = Convert.ToInt32(inBuilding.Mana);

                    datas.Add(energydata);
                    break;
                }
            case BuildingType.ResearchCenter:

                {
                    var inBuilding = building as BuildingResearchCenter;
                    ResearchCenterProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);
                    break;
                }
            case BuildingType.AllianceCenter:

                {
                    var inBuilding = building as BuildingAllianceCenter;
                    // Here the property row supplies the hit-point maximum and the troop capacity.
                    // The filled amount comes from outside the building.
                    AllianceCenterProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var capacardata = new ItemProcessBarData();
                    capacardata.spriteName = "TroopCapacityIcon";
                    capacardata.lableText = Localization.instance.Get("INFO_TROOP_CAPACITY_TOTAL");
                    capacardata.maxValue = pro.TroopCapacity;
                    // The donated count comes from the player role's clan manager, not from this
                    // building. OnMsg redraws this row when clan troops are refreshed.
                    capacardata.curValue = Level.Instance.PlayerRole.ClanManager.CurrentDonateCount;

                    datas.Add(capacardata);
                    break;
                }
            case BuildingType.GoldMine:

                {
                    var inBuilding = building as BuildingGoldMine;
                    GoldMineProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);

                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var golddata = new ItemProcessBarData();
                    golddata.spriteName = "StoreGoldIcon";
                    golddata.lableText = Localization.instance.Get("INFO_GOLD_STORAGE");
                    golddata.maxValue = pro.GoldCapacity;
                    golddata.curValue = Convert.ToInt32(inBuilding.Gold);

                    datas.Add(golddata);

                    var incomedata = new ItemProcessBarData();
                    incomedata.spriteName = "Gold";
                    incomedata.lableText = Localization.instance.Get("INFO_GOLD_SPEED");
                    // The income row sets its current value equal to its maximum, ResourcePerHour
                    // at the current level, so the bar is always full. The Current suffix format
                    // replaces the default that a new data object starts with.
                    incomedata.maxValue = pro.ResourcePerHour;
                    incomedata.curValue = incomedata.maxValue;
                    incomedata.textSuffix = ItemProgressBar.TextSuffixFormat.Current;

                    datas.Add(incomedata);
                    break;
                }
            case BuildingType.ManaSource:

                {
                    var inBuilding = building as BuildingManaSource;
                    ManaSourceProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);

                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var energydata = new ItemProcessBarData();
                    energydata.spriteName = "StoreEnergyIcon";
                    energydata.lableText = Localization.instance.Get("INFO_ENERGY_STORAGE");
                    energydata.maxValue = pro.ManaCapacity;
                    // Unlike the Main and GoldMine rows, this row casts instead of using
                    // Convert.ToInt32, so a fractional amount is truncated rather than rounded.
                    energydata.curValue = (int)inBuilding.Mana;

                    datas.Add(energydata);

                    var incomedata = new ItemProcessBarData();
                    incomedata.spriteName = "Energy";
                    incomedata.lableText = Localization.instance.Get("INFO_ENERGY_SPEED");
                    // The same full-bar income layout as the gold mine, with the ResourcePerHour
                    // value of the mana property row.
                    incomedata.maxValue = pro.ResourcePerHour;
                    incomedata.curValue = incomedata.maxValue;
                    incomedata.textSuffix = ItemProgressBar.TextSuffixFormat.Current;

                    datas.Add(incomedata);
                    break;
                }
            case BuildingType.GoldStorage:

                {
                    var inBuilding = building as BuildingGoldStorage;
                    GoldStorageProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var golddata = new ItemProcessBarData();
                    golddata.spriteName = "StoreGoldIcon";
                    golddata.lableText = Localization.instance.Get("INFO_GOLD_STORAGE");
                    golddata.maxValue = pro.GoldCapacity;
                    // A truncating cast is used here. A stored amount of 99.6 shows as 99.
                    golddata.curValue = (int)inBuilding.Gold;

                    datas.Add(golddata);
                    break;
                }
            case BuildingType.ManaStorage:

                {
                    var inBuilding = building as BuildingManaStorage;
                    ManaStorageProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var energydata = new ItemProcessBarData();
                    energydata.spriteName = "StoreEnergyIcon";
                    energydata.lableText = Localization.instance.Get("INFO_ENERGY_STORAGE");
                    energydata.maxValue = pro.ManaCapacity;
                    energydata.curValue = (int)inBuilding.Mana;

                    datas.Add(energydata);
                    break;
                }
            case BuildingType.Barracks:

                {
                    var inBuilding = building as BuildingBarracks;
                    BarracksProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);

                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var lengthdata = new ItemProcessBarData();
                    lengthdata.spriteName = "TroopCapacityIcon";
                    lengthdata.lableText = Localization.instance.Get("INFO_QUEUE_LENGTH");
                    // The maximum is the queue length allowed at the current level. The value is
                    // LengthNow, the building's own current count.
                    lengthdata.maxValue = pro.QueueLength;
                    lengthdata.curValue = inBuilding.LengthNow;

                    datas.Add(lengthdata);
                    break;
                }
            case BuildingType.Camp:

                {
                    var inBuilding = building as BuildingCamp;
                    CampProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);

                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var capaData = new ItemProcessBarData();
                    capaData.spriteName = "TroopCapacityIcon";
                    capaData.lableText = Localization.instance.Get("INFO_TROOP_CAPACITY");
                    // Both values come from the defending role's camp manager, so the row shows
                    // house space summed by that manager, not this camp's share. For this case the
                    // property row only supplies hit points.
                    capaData.maxValue = Level.Instance.DefendRole.CampManager.GetMaxHouseSpace();
                    capaData.curValue = Level.Instance.DefendRole.CampManager.GetUsedHouseSpace();

                    datas.Add(capaData);
                    break;
                }
            case BuildingType.Shrine:

                {
                    var inBuilding = building as BuildingShrine;
                    ShrineProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);
                    break;
                }
            case BuildingType.Wall:

                {
                    var inBuilding = building as BuildingWall;
                    WallProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;
                    datas.Add(hpdata);
                    break;
                }
            case BuildingType.Tower1:

                {
                    var inBuilding = building as BuildingTower1;
                    Tower1Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // The tower cases read a second property row at LevelMax. This lets the DPS
                    // bar compare the current level with the highest level: a current Dps of 20
                    // against a max-level Dps of 50 fills the bar to 20 of 50. At the top level
                    // both values are equal and the bar is full.
                    Tower1Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    // CurrentMaxCalcOnly is set only on the rows that compare the current level
                    // with the max level, here and in the other tower cases.
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);
                    break;
                }
            case BuildingType.Tower2:

                {
                    var inBuilding = building as BuildingTower2;
                    Tower2Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // The same two-row comparison as Tower1. Hit points use the current level's
                    // row and DPS uses the current and max-level rows.
                    Tower2Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);
                    break;
                }
            case BuildingType.Tower3:

                {
                    var inBuilding = building as BuildingTower3;
                    Tower3Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // Identical in shape to the other tower cases. Only the building and property
                    // classes differ.
                    Tower3Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);
                    break;
                }
            case BuildingType.Tower4:

                {
                    var inBuilding = building as BuildingTower4;
                    Tower4Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // The current-level row supplies hit points and current DPS. The max-level row
                    // supplies only the DPS maximum.
                    Tower4Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);
                    break;
                }
            case BuildingType.Tower5:

                {
                    var inBuilding = building as BuildingTower5;
                    Tower5Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // The same current-versus-max DPS comparison as the other towers.
                    Tower5Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);
                    break;
                }
            case BuildingType.Tower6:

                {
                    var inBuilding = building as BuildingTower6;
                    Tower6Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // The same current-versus-max DPS comparison as the other towers.
                    Tower6Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);
                    break;
                }
            case BuildingType.Tower7:

                {
                    var inBuilding = building as BuildingTower7;
                    Tower7Property pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    // Tower7 is the only tower with a third row, so its list has three entries.
                    Tower7Property propMax = inBuilding.GetPropertyData(inBuilding.LevelMax);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);

                    var dpsdata = new ItemProcessBarData();
                    dpsdata.spriteName = "Dps";
                    dpsdata.lableText = Localization.instance.Get("UNIT_DPS");
                    dpsdata.maxValue = propMax.Dps;
                    dpsdata.curValue = pro.Dps;
                    dpsdata.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(dpsdata);

                    var cdData = new ItemProcessBarData();
                    cdData.spriteName = "CD";
                    cdData.lableText = Localization.instance.Get("FROZEN_TIME");
                    // The pause-time row uses the same current-versus-max scheme as DPS. A current
                    // PauseTime of 2 against a max-level value of 4 fills half the bar.
                    cdData.maxValue = propMax.PauseTime;
                    cdData.curValue = pro.PauseTime;
                    cdData.textSuffix = ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly;

                    datas.Add(cdData);
                    break;
                }
            case BuildingType.Trap:

                {
                    var inBuilding = building as BuildingTrap;
                    // Traps, heavy traps, worker shacks, lucky houses, shrines, walls and research
                    // centers show only the hit-point row.
                    TrapProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);
                    break;
                }
            case BuildingType.HeavyTrap:

                {
                    var inBuilding = building as BuildingHeavyTrap;
                    HeavyTrapProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);
                    break;
                }
            case BuildingType.WorkerShack:

                {
                    var inBuilding = building as BuildingWorkerShack;
                    WorkerShackProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);
                    break;
                }

            case BuildingType.LuckyHouse:

            {
                    var inBuilding = building as BuildingLuckyHouse;
                    LuckyHouseProperty pro = inBuilding.GetPropertyData(inBuilding.BuildingLevel);
                    hpdata.maxValue = pro.Hitpoints;
                    hpdata.curValue = inBuilding.Hp;

                    datas.Add(hpdata);
                break;
            }
            // Any building type without a case throws here, after _shownBuilding has already been
            // replaced. No rows are pushed for it, and the panel keeps whatever it showed before.
            default:
                throw new ArgumentOutOfRangeException();
        }
        // The finished list goes to the two-argument overload. Rows are added in a fixed order per
        // building type, and FillDataByItemData matches them to items by that order.
        RefreshItemsByData(datas, false);
    }

    /// <summary>
    /// Pairs data entry i with _buttons[i] by index, so _buttons must hold at least data.Count
    /// entries. An entry that is not ItemProcessBarData, or a slot that is not ItemProgressBar, is
    /// skipped and that slot keeps its previous state. Every filled bar uses ProgressType.Common.
    /// plusValue is never set by the building method above, so it keeps whatever ItemProcessBarData
    /// starts with.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            ItemProcessBarData itemData = data[i] as ItemProcessBarData;
            if (itemData == null) { continue; }
            ItemProgressBar item = _buttons[i] as ItemProgressBar;
            if (item == null) { continue; }

            // The item is activated before it is filled, so every slot that receives data is
            // shown.
            item.Active();
            item.FillData2(itemData.lableText, itemData.spriteName, itemData.maxValue, itemData.curValue, itemData.plusValue,
               ItemProgressBar.ProgressType.Common, itemData.textSuffix);
        }
    }

}
