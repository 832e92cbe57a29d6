/*
 * Turns a building's per-level property data into a list of progress-bar entries and hands them to
 * the inherited grid for display. RefreshItemsByData(BuildingBase) picks the building's concrete
 * type from its BuildingType value. It reads property data at the current level, the next level
 * and LevelMax, and builds one ItemProcessBarData for each attribute it shows, starting with
 * hitpoints in every branch. It passes that list to the list-taking RefreshItemsByData overload.
 * The FillDataByItemData override then writes each entry into the progress-bar button at the same
 * index in _buttons, so list order decides which button shows which attribute.
 */
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

/// <summary>
/// The attribute lists the component under the UI/Panels/PanelAttributeChangeList path in Unity's
/// Add Component menu; it has no effect on runtime behaviour.
/// </summary>
[AddComponentMenu("UI/Panels/PanelAttributeChangeList")]
class PanelAttributeChangeList : PanelGrid
{
    /// <summary>
    /// The constructor body is empty and Init below only forwards to PanelGrid, so this class has
    /// no set-up of its own; all per-building work happens in RefreshItemsByData.
    /// </summary>
    public PanelAttributeChangeList()
    {
        

    }

    protected override void Init()
    {
        // Keep the base call so PanelGrid's own initialisation still runs; this override adds
        // nothing after it.
        base.Init();
        
     }

    /// <summary>
    /// 根据当前建筑的属性刷新显示Item的数量。
    /// </summary>
    public void RefreshItemsByData(BuildingBase building)      
    {
        // Entries are appended in display order. When this list reaches FillDataByItemData, entry
        // i is drawn by _buttons[i], so reordering the Add calls moves attributes between buttons.
        List<ItemDataBase> data = new List<ItemDataBase>();
        // The hitpoints entry is created before the switch because every branch fills and adds it
        // first; only its max, current and plus values differ per building. In the default branch
        // it is built and then dropped when the exception is thrown.
        var progressBarData = new ItemProcessBarData { spriteName = "Hp",lableText = Localization.instance.Get("INFO_HP")};

        // The integer BuildingType is cast to the enum to choose a branch, and each branch then
        // casts building with 'as' to the matching subclass. If the object's runtime class does
        // not match its BuildingType, 'as' yields null and the next GetPropertyData call throws
        // NullReferenceException.
        switch ((BuildingType)building.BuildingType)
        {
            case BuildingType.Main:
                // The main building shows three bars: hitpoints, gold capacity and ManaCapacity,
                // the last under the energy sprite and the INFO_ENERGY_CAPACITY label key.
                var m = building as BuildingMain;            
                // Every branch makes the same three lookups and all its bars share them: the
                // current level gives curValue, the level above gives the plusValue difference,
                // and LevelMax gives maxValue. The next-level lookup runs even when BuildingLevel
                // already equals LevelMax, so plusValue at the top level is whatever
                // GetPropertyData returns for a level past LevelMax.
                var mainProData =  m.GetPropertyData(m.BuildingLevel);
                var mainProDataNext = m.GetPropertyData(m.BuildingLevel + 1);
                var mainProDataMax = m.GetPropertyData(m.LevelMax);

                // Worked example: with 400 hitpoints at the current level, 450 at the next and 800
                // at LevelMax, the bar gets maxValue 800, curValue 400 and plusValue 50.
                progressBarData.maxValue = mainProDataMax.Hitpoints;
                progressBarData.curValue = mainProData.Hitpoints;
                // plusValue is a plain subtraction, so it is zero when two adjacent levels share a
                // value and negative if the next level's value is lower.
                progressBarData.plusValue = mainProDataNext.Hitpoints - mainProData.Hitpoints;
                // The entry must be added before progressBarData is reassigned. Setting fields on
                // the same instance again instead of creating a new one would leave the list
                // holding one object several times, all showing the last attribute.
                data.Add(progressBarData);
                // Each later bar is a fresh ItemProcessBarData with its own sprite name and
                // localized label, filled from the same three property records.
                progressBarData = new ItemProcessBarData { spriteName = "StoreGoldIcon", lableText = Localization.instance.Get("INFO_GOLD_CAPACITY") };

                progressBarData.maxValue = mainProDataMax.GoldCapacity;
                progressBarData.curValue = mainProData.GoldCapacity;
                progressBarData.plusValue = mainProDataNext.GoldCapacity - mainProData.GoldCapacity;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "StoreEnergyIcon", lableText = Localization.instance.Get("INFO_ENERGY_CAPACITY") };

                progressBarData.maxValue = mainProDataMax.ManaCapacity;
                progressBarData.curValue = mainProData.ManaCapacity;
                progressBarData.plusValue = mainProDataNext.ManaCapacity - mainProData.ManaCapacity;
                data.Add(progressBarData);
                break;
            case BuildingType.ResearchCenter:
                // The research center shows only the hitpoints bar.
                var rc = building as BuildingResearchCenter;                
                var rcProData =  rc.GetPropertyData(rc.BuildingLevel);
                var rcProDataNext =rc.GetPropertyData(rc.BuildingLevel + 1);					
                var rcProDataMax = rc.GetPropertyData(rc.LevelMax);

                progressBarData.maxValue = rcProDataMax.Hitpoints;
                progressBarData.curValue = rcProData.Hitpoints;
                progressBarData.plusValue = rcProDataNext.Hitpoints - rcProData.Hitpoints;
                data.Add(progressBarData);
                break;

            case BuildingType.AllianceCenter:
                // The alliance center adds a TroopCapacity bar under the INFO_TROOP_CAPACITY_TOTAL
                // key, while the camp below shows the same field under INFO_TROOP_CAPACITY.
                var allianceCenter = building as BuildingAllianceCenter;                			
                var allianceCenterProData =  allianceCenter.GetPropertyData(allianceCenter.BuildingLevel);
                var allianceCenterProDataNext =allianceCenter.GetPropertyData(allianceCenter.BuildingLevel + 1);					
                var allianceCenterProDataMax = allianceCenter.GetPropertyData(allianceCenter.LevelMax);

                progressBarData.maxValue = allianceCenterProDataMax.Hitpoints;
                progressBarData.curValue = allianceCenterProData.Hitpoints;
                progressBarData.plusValue = allianceCenterProDataNext.Hitpoints - allianceCenterProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "TroopCapacityIcon", lableText = Localization.instance.Get("INFO_TROOP_CAPACITY_TOTAL") };

                progressBarData.maxValue = allianceCenterProDataMax.TroopCapacity;
                progressBarData.curValue = allianceCenterProData.TroopCapacity;
                progressBarData.plusValue = allianceCenterProDataNext.TroopCapacity - allianceCenterProData.TroopCapacity;
                data.Add(progressBarData);
                break;
            case BuildingType.GoldMine:
                // The gold mine shows hitpoints, gold capacity and ResourcePerHour; the last is
                // labelled with INFO_GOLD_SPEED and uses the Gold sprite.
                var goldMine = building as BuildingGoldMine;                
                var goldMineProData = goldMine.GetPropertyData(goldMine.BuildingLevel);
                var goldMineProDataNext = goldMine.GetPropertyData(goldMine.BuildingLevel + 1);
                var goldMineProDataMax = goldMine.GetPropertyData(goldMine.LevelMax);

                progressBarData.maxValue = goldMineProDataMax.Hitpoints;
                progressBarData.curValue = goldMineProData.Hitpoints;
                progressBarData.plusValue = goldMineProDataNext.Hitpoints - goldMineProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "StoreGoldIcon", lableText = Localization.instance.Get("INFO_GOLD_CAPACITY") };

                progressBarData.maxValue = goldMineProDataMax.GoldCapacity;
                progressBarData.curValue = goldMineProData.GoldCapacity;
                progressBarData.plusValue = goldMineProDataNext.GoldCapacity - goldMineProData.GoldCapacity;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Gold", lableText = Localization.instance.Get("INFO_GOLD_SPEED") };

                // Example: a ResourcePerHour of 200 now, 260 at the next level and 1000 at
                // LevelMax gives curValue 200, plusValue 60 and maxValue 1000.
                progressBarData.maxValue = goldMineProDataMax.ResourcePerHour;
                progressBarData.curValue = goldMineProData.ResourcePerHour;
                progressBarData.plusValue = goldMineProDataNext.ResourcePerHour - goldMineProData.ResourcePerHour;
                data.Add(progressBarData);
                break;
            case BuildingType.ManaSource:
                // The mana source follows the gold mine's pattern with ManaCapacity and
                // ResourcePerHour, using the energy sprites and the INFO_ENERGY_* label keys.
                var ms = building as BuildingManaSource;                              
                var msProData =  ms.GetPropertyData(ms.BuildingLevel);
                var msProDataNext =ms.GetPropertyData(ms.BuildingLevel + 1);					
                var msProDataMax = ms.GetPropertyData(ms.LevelMax);

                progressBarData.maxValue = msProDataMax.Hitpoints;
                progressBarData.curValue = msProData.Hitpoints;
                progressBarData.plusValue = msProDataNext.Hitpoints - msProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "StoreEnergyIcon", lableText = Localization.instance.Get("INFO_ENERGY_CAPACITY") };

                progressBarData.maxValue = msProDataMax.ManaCapacity;
                progressBarData.curValue = msProData.ManaCapacity;
                progressBarData.plusValue = msProDataNext.ManaCapacity - msProData.ManaCapacity;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Energy", lableText = Localization.instance.Get("INFO_ENERGY_SPEED") };

                progressBarData.maxValue = msProDataMax.ResourcePerHour;
                progressBarData.curValue = msProData.ResourcePerHour;
                progressBarData.plusValue = msProDataNext.ResourcePerHour - msProData.ResourcePerHour;
                data.Add(progressBarData);
                break;
            case BuildingType.GoldStorage:
                // Gold storage shows hitpoints and GoldCapacity. Mana storage below does the same
                // with ManaCapacity; neither shows a production rate.
                var gs = building as BuildingGoldStorage;                
                var gsProData = gs.GetPropertyData(gs.BuildingLevel);
                var gsProDataNext = gs.GetPropertyData(gs.BuildingLevel + 1);
                var gsProDataMax = gs.GetPropertyData(gs.LevelMax);

                progressBarData.maxValue = gsProDataMax.Hitpoints;
                progressBarData.curValue = gsProData.Hitpoints;
                progressBarData.plusValue = gsProDataNext.Hitpoints - gsProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "StoreGoldIcon", lableText = Localization.instance.Get("INFO_GOLD_CAPACITY") };

                progressBarData.maxValue = gsProDataMax.GoldCapacity;
                progressBarData.curValue = gsProData.GoldCapacity;
                progressBarData.plusValue = gsProDataNext.GoldCapacity - gsProData.GoldCapacity;
                data.Add(progressBarData);
                break;
            case BuildingType.ManaStorage:
                var ss = building as BuildingManaStorage;                
                
                var ssProData = ss.GetPropertyData(ss.BuildingLevel);
                var ssProDataNext = ss.GetPropertyData(ss.BuildingLevel + 1);
                var ssProDataMax = ss.GetPropertyData(ss.LevelMax);

                progressBarData.maxValue = ssProDataMax.Hitpoints;
                progressBarData.curValue = ssProData.Hitpoints;
                progressBarData.plusValue = ssProDataNext.Hitpoints - ssProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "StoreEnergyIcon", lableText = Localization.instance.Get("INFO_ENERGY_CAPACITY") };

                progressBarData.maxValue = ssProDataMax.ManaCapacity;
                progressBarData.curValue = ssProData.ManaCapacity;
                progressBarData.plusValue = ssProDataNext.ManaCapacity - ssProData.ManaCapacity;
                data.Add(progressBarData);
                break;
            case BuildingType.Barracks:
                // The barracks shows hitpoints and QueueLength, and its second bar is built in a
                // single object initializer instead of separate field assignments.
                var b = building as BuildingBarracks;                
                var bProData =  b.GetPropertyData(b.BuildingLevel);
                var bProDataNext = b.GetPropertyData(b.BuildingLevel + 1);					
                var bProDataMax = b.GetPropertyData(b.LevelMax);

                progressBarData.maxValue = bProDataMax.Hitpoints;
                progressBarData.curValue = bProData.Hitpoints;
                progressBarData.plusValue = bProDataNext.Hitpoints - bProData.Hitpoints;
                data.Add(progressBarData);

                // curValue here comes from a separate GetPropertyData call at BuildingLevel, the
                // same level bProData was read at, so all values still come from the current
                // level, the next level and LevelMax.
                progressBarData = new ItemProcessBarData { spriteName = "TroopCapacityIcon",
                maxValue = bProDataMax.QueueLength,
                curValue = b.GetPropertyData(b.BuildingLevel).QueueLength,
                plusValue = bProDataNext.QueueLength - bProData.QueueLength,
                 lableText = Localization.instance.Get("INFO_QUEUE_LENGTH") };
				data.Add(progressBarData);

    
                break;
            case BuildingType.Camp:
                // The camp shows hitpoints and TroopCapacity under the TroopCapacityIcon sprite.
                var c = building as BuildingCamp;                
                var cProData =  c.GetPropertyData(c.BuildingLevel);
                var cProDataNext =c.GetPropertyData(c.BuildingLevel + 1);					
                var cProDataMax = c.GetPropertyData(c.LevelMax);

				progressBarData.maxValue = cProDataMax.Hitpoints;
				progressBarData.curValue = cProData.Hitpoints;
				progressBarData.plusValue = cProDataNext.Hitpoints - cProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "TroopCapacityIcon", lableText = Localization.instance.Get("INFO_TROOP_CAPACITY") };

				progressBarData.maxValue = cProDataMax.TroopCapacity;
				progressBarData.curValue = cProData.TroopCapacity;
				progressBarData.plusValue = cProDataNext.TroopCapacity - cProData.TroopCapacity;
                data.Add(progressBarData);
                break;
            case BuildingType.Shrine:
                // The shrine, wall, trap, heavy trap, worker shack and lucky house branches each
                // produce only the hitpoints entry, like the research center.
                var s = building as BuildingShrine;                
                var sProData =  s.GetPropertyData(s.BuildingLevel);
                var sProDataNext =s.GetPropertyData(s.BuildingLevel + 1);					
                var sProDataMax = s.GetPropertyData(s.LevelMax);

                progressBarData.maxValue = sProDataMax.Hitpoints;
                progressBarData.curValue = sProData.Hitpoints;
                progressBarData.plusValue = sProDataNext.Hitpoints - sProData.Hitpoints;
                data.Add(progressBarData);
                break;
            case BuildingType.Wall:
                var w = building as BuildingWall;                
                var wProData =  w.GetPropertyData(w.BuildingLevel);
                var wProDataNext =w.GetPropertyData(w.BuildingLevel + 1);					
                var wProDataMax = w.GetPropertyData(w.LevelMax);

                progressBarData.maxValue = wProDataMax.Hitpoints;
                progressBarData.curValue = wProData.Hitpoints;
                progressBarData.plusValue = wProDataNext.Hitpoints - wProData.Hitpoints;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower1:
                // Towers 1 to 6 each show hitpoints and Dps under the Dps sprite and UNIT_DPS
                // label; only the concrete type cast differs between these branches.
                var t1 = building as BuildingTower1;                
                var t1ProData =  t1.GetPropertyData(t1.BuildingLevel);
                var t1ProDataNext =t1.GetPropertyData(t1.BuildingLevel + 1);					
                var t1ProDataMax = t1.GetPropertyData(t1.LevelMax);

                progressBarData.maxValue = t1ProDataMax.Hitpoints;
                progressBarData.curValue = t1ProData.Hitpoints;
                progressBarData.plusValue = t1ProDataNext.Hitpoints - t1ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

				// Dps follows the same rule as the other bars: maximum from LevelMax, current from
				// BuildingLevel, and the increase as the next level minus the current.
				progressBarData.maxValue = t1ProDataMax.Dps;
				progressBarData.curValue = t1ProData.Dps;
				progressBarData.plusValue = t1ProDataNext.Dps - t1ProData.Dps;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower2:
                var t2 = building as BuildingTower2;                
                var t2ProData =  t2.GetPropertyData(t2.BuildingLevel);
                var t2ProDataNext =t2.GetPropertyData(t2.BuildingLevel + 1);					
                var t2ProDataMax = t2.GetPropertyData(t2.LevelMax);


                progressBarData.maxValue = t2ProDataMax.Hitpoints;
                progressBarData.curValue = t2ProData.Hitpoints;
                progressBarData.plusValue = t2ProDataNext.Hitpoints - t2ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

                progressBarData.maxValue = t2ProDataMax.Dps;
                progressBarData.curValue = t2ProData.Dps;
                progressBarData.plusValue = t2ProDataNext.Dps - t2ProData.Dps;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower3:
                var t3 = building as BuildingTower3;                
                var t3ProData =  t3.GetPropertyData(t3.BuildingLevel);
                var t3ProDataNext =t3.GetPropertyData(t3.BuildingLevel + 1);					
                var t3ProDataMax = t3.GetPropertyData(t3.LevelMax);                
                progressBarData.maxValue = t3ProDataMax.Hitpoints;
                progressBarData.curValue = t3ProData.Hitpoints;
                progressBarData.plusValue = t3ProDataNext.Hitpoints - t3ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

                progressBarData.maxValue = t3ProDataMax.Dps;
                progressBarData.curValue = t3ProData.Dps;
                progressBarData.plusValue = t3ProDataNext.Dps - t3ProData.Dps;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower4:
                var t4 = building as BuildingTower4;                
                var t4ProData =  t4.GetPropertyData(t4.BuildingLevel);
                var t4ProDataNext =t4.GetPropertyData(t4.BuildingLevel + 1);					
                var t4ProDataMax = t4.GetPropertyData(t4.LevelMax);


                progressBarData.maxValue = t4ProDataMax.Hitpoints;
                progressBarData.curValue = t4ProData.Hitpoints;
                progressBarData.plusValue = t4ProDataNext.Hitpoints - t4ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

                progressBarData.maxValue = t4ProDataMax.Dps;
                progressBarData.curValue = t4ProData.Dps;
                progressBarData.plusValue = t4ProDataNext.Dps - t4ProData.Dps;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower5:
                var t5 = building as BuildingTower5;
                var t5ProData =  t5.GetPropertyData(t5.BuildingLevel);
                var t5ProDataNext =t5.GetPropertyData(t5.BuildingLevel + 1);					
                var t5ProDataMax = t5.GetPropertyData(t5.LevelMax);


                progressBarData.maxValue = t5ProDataMax.Hitpoints;
                progressBarData.curValue = t5ProData.Hitpoints;
                progressBarData.plusValue = t5ProDataNext.Hitpoints - t5ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

                progressBarData.maxValue = t5ProDataMax.Dps;
                progressBarData.curValue = t5ProData.Dps;
                progressBarData.plusValue = t5ProDataNext.Dps - t5ProData.Dps;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower6:
                var t6 = building as BuildingTower6;                
                var t6ProData =  t6.GetPropertyData(t6.BuildingLevel);
                var t6ProDataNext =t6.GetPropertyData(t6.BuildingLevel + 1);					
                var t6ProDataMax = t6.GetPropertyData(t6.LevelMax);


                progressBarData.maxValue = t6ProDataMax.Hitpoints;
                progressBarData.curValue = t6ProData.Hitpoints;
                progressBarData.plusValue = t6ProDataNext.Hitpoints - t6ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

                progressBarData.maxValue = t6ProDataMax.Dps;
                progressBarData.curValue = t6ProData.Dps;
                progressBarData.plusValue = t6ProDataNext.Dps - t6ProData.Dps;
                data.Add(progressBarData);
                break;
            case BuildingType.Tower7:
                // Tower7 is the only tower with a third bar, PauseTime, shown with the CD sprite
                // and the FROZEN_TIME label.
                var t7 = building as BuildingTower7;                
                var t7ProData =  t7.GetPropertyData(t7.BuildingLevel);
                var t7ProDataNext =t7.GetPropertyData(t7.BuildingLevel + 1);					
                var t7ProDataMax = t7.GetPropertyData(t7.LevelMax);


                progressBarData.maxValue = t7ProDataMax.Hitpoints;
                progressBarData.curValue = t7ProData.Hitpoints;
                progressBarData.plusValue = t7ProDataNext.Hitpoints - t7ProData.Hitpoints;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "Dps", lableText = Localization.instance.Get("UNIT_DPS") };

                progressBarData.maxValue = t7ProDataMax.Dps;
                progressBarData.curValue = t7ProData.Dps;
                progressBarData.plusValue = t7ProDataNext.Dps - t7ProData.Dps;
                data.Add(progressBarData);
                progressBarData = new ItemProcessBarData { spriteName = "CD", lableText = Localization.instance.Get("FROZEN_TIME") };

                // PauseTime uses the same three property records as the hitpoints and Dps bars, so
                // all three Tower7 bars describe the same level pair.
                progressBarData.maxValue = t7ProDataMax.PauseTime;
                progressBarData.curValue = t7ProData.PauseTime;
                progressBarData.plusValue = t7ProDataNext.PauseTime - t7ProData.PauseTime;
                data.Add(progressBarData);
                break;
            case BuildingType.Trap:
                // Traps read their property data in the same way as the other branches, even
                // though they show only hitpoints.
                var trap = building as BuildingTrap;                
                var trapProData = trap.GetPropertyData(trap.BuildingLevel);
                var trapProDataNext = trap.GetPropertyData(trap.BuildingLevel + 1);
                var trapProDataMax = trap.GetPropertyData(trap.LevelMax);

                progressBarData.maxValue = trapProDataMax.Hitpoints;
                progressBarData.curValue = trapProData.Hitpoints;
                progressBarData.plusValue = trapProDataNext.Hitpoints - trapProData.Hitpoints;
                data.Add(progressBarData);
                break;
            case BuildingType.HeavyTrap:
                var ht = building as BuildingHeavyTrap;                
                var htProData =  ht.GetPropertyData(ht.BuildingLevel);
                var htProDataNext =ht.GetPropertyData(ht.BuildingLevel + 1);					
                var htProDataMax = ht.GetPropertyData(ht.LevelMax);

                progressBarData.maxValue = htProDataMax.Hitpoints;
                progressBarData.curValue = htProData.Hitpoints;
                progressBarData.plusValue = htProDataNext.Hitpoints - htProData.Hitpoints;
                data.Add(progressBarData);
                break;
            case BuildingType.WorkerShack:
                // The worker shack shows only hitpoints; it has no capacity or production bar
                // here.
                var ws = building as BuildingWorkerShack;                
                var wsProData =  ws.GetPropertyData(ws.BuildingLevel);
                var wsProDataNext =ws.GetPropertyData(ws.BuildingLevel + 1);					
                var wsProDataMax = ws.GetPropertyData(ws.LevelMax);

                progressBarData.maxValue = wsProDataMax.Hitpoints;
                progressBarData.curValue = wsProData.Hitpoints;
                progressBarData.plusValue = wsProDataNext.Hitpoints - wsProData.Hitpoints;
                data.Add(progressBarData);
                break;
            case BuildingType.LuckyHouse:
                var lh = building as BuildingLuckyHouse;                
                var lhProData =  lh.GetPropertyData(lh.BuildingLevel);
                var lhProDataNext =lh.GetPropertyData(lh.BuildingLevel + 1);					
                var lhProDataMax = lh.GetPropertyData(lh.LevelMax);

                progressBarData.maxValue = lhProDataMax.Hitpoints;
                progressBarData.curValue = lhProData.Hitpoints;
                progressBarData.plusValue = lhProDataNext.Hitpoints - lhProData.Hitpoints;
                data.Add(progressBarData);
                break;
            // Any BuildingType without a case here throws ArgumentOutOfRangeException before
            // anything reaches the grid, so adding a building type means adding its own branch.
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        // The finished list goes to the list-taking overload. This line runs only when one of the
        // branches matched, and the list then holds one to three entries.
        this.RefreshItemsByData(data, false);
    }

    /// <summary>
    /// Copies each progress-bar entry into the button at the same index. Entries that are not
    /// ItemProcessBarData, and buttons that are not ItemProgressBar, are skipped, and that button
    /// is neither activated nor filled. _buttons must hold at least data.Count items, or indexing
    /// it throws.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        // The loop is bounded by data.Count, not by the number of buttons, so buttons beyond the
        // list's length are not touched here.
        for (var i = 0; i < data.Count; i++)
        {
            var itemData = data[i] as ItemProcessBarData;
            if(itemData == null) continue;

            // Data index and button index are the same i, so a skipped data entry does not shift
            // later entries onto earlier buttons.
            var button = _buttons[i] as ItemProgressBar;
            if (button == null) continue;
            // Only entries that pass both type checks reach this call, so Active runs only for
            // buttons that are then filled.
            button.Active();
            // All five fields of the entry are passed on unchanged. The progress type, suffix
            // format and trailing true argument are the same for every bar in this panel.
            button.FillData2(itemData.lableText, itemData.spriteName,
                itemData.maxValue, itemData.curValue, itemData.plusValue, ItemProgressBar.ProgressType.Common, ItemProgressBar.TextSuffixFormat.CurrentMaxCalcOnly, true);
        }

    }
}
