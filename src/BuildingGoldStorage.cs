/*
 * Holds gold for the role. AddGold and CostGold change the stored amount, and UpgradeLevel
 * registers the building with the role's ResourceManager and loads the capacity for the level.
 * After each change the Idle clip is requested, and SetAnimationState maps Idle to one of five
 * fill stages using Gold / GoldCapacity. In PvP, TakeDamage turns accumulated damage into looted
 * gold, bounded by the ceiling set in InitLoot. SubUpdate shows a pooled "resource full" label
 * while the role's gold is full and the building is not selected.
 */
using System;
using UnityEngine;

internal class BuildingGoldStorage : BuildingBase
{
    /// <summary>
    /// Stored amount kept as bytes through BufferBite; it reads as 0 while the bytes are null.
    /// </summary>
    byte[] _goldbytes;
    /// <summary>
    /// Capacity from the level table; it is 0 until UpgradeLevel runs.
    /// </summary>
    int _goldCapacity;
    float _gold
    {
        get { return _goldbytes == null ? 0 : BufferBite.DebiteFloat(_goldbytes); }
        set
        {
            _goldbytes = BufferBite.Bite(value);
        }
    }

    public BuildingGoldStorage(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Upgrade figures read the next level's row (BuildingLevel + 1), while hit points and
            // EXP read BuildingLevelNoneZero.
            return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int LevelMax
    {
        // The highest level equals the number of rows in the storage property list.
        get { return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GoldStoragePropertyList.Count; }
    }

    protected override int GetHpMax
    {
        get { return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints; }
    }
    public override int UpgradingCostGold
    {
        // Upgrades cost no gold; their price comes from UpgradingCostMana.
        get { return 0; }
    }

    public override int UpgradingCostMana
    {
        get
        {
            return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostMana;
        }
    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }

    public AutoGenerate.Data.GoldStorageProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GetPropertyByKeyName(level);
    }

    public override int EXP
    {
        get { return CharacterDefineData.Instance.Manager.GoldStoragePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp; }
    }


    public AutoGenerate.Data.GoldStorageSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.GoldStorageSizePropertyData.GetPropertyByKeyName(level);
    }

    public override float ScaleX
    {
        // Scale, shadow and position values all come from the size table row for the current
        // level.
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleX; }
    }

    public override float ScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleY; }
    }

    public override float ShadowScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX; }
    }

    public override float ShadowScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY; }
    }

    public override float ShadowPosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX; }
    }

    public override float ShadowPosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY; }
    }

    public override float ShadowPosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ; }
    }

    public override float PosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosX; }
    }

    public override float PosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosY; }
    }

    public override float PosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosZ; }
    }

    public int GoldCapacity
    {
        get
        {
            return _goldCapacity;
        }
    }

    public float Gold
    {
        get { return _gold; }
    }

    /// <summary>
    /// No capacity clamp is applied here, so the stored amount can exceed GoldCapacity if more is
    /// added.
    /// </summary>
    public void AddGold(float gold)
    {
        _gold += gold;
        PlayClip(BuidingAnimationState.Idle);
    }

    public void CostGold(float gold)
    {
        // Never goes below zero: costing 300 from 200 leaves 0.
        _gold -= gold;
        _gold = Math.Max(0, _gold);
        PlayClip(BuidingAnimationState.Idle);
    }

    public override void SetAnimationState(BuidingAnimationState state)
    {
        // Fill stages by ratio: below 0.2 Idle, 0.2 to 0.45 Quarter, above 0.45 and below 0.7
        // Half, 0.7 to 0.9 ThreeQuarter, otherwise Full; e.g. 600 of 1000 gives 0.6, which is
        // Half.
        if (state == BuidingAnimationState.Idle)
        {
            float num = 0;
            // Zero capacity leaves the ratio at 0 (Idle) rather than dividing by zero.
            if (GoldCapacity != 0)
            {
                num = Gold / GoldCapacity;
            }
            if (num < 0.2)
            {
                _animationState = BuidingAnimationState.Idle;
            }
            else if (num >= 0.2 && num <= 0.45)
            {
                _animationState = BuidingAnimationState.Quarter;
            }
            else if (num > 0.45 && num < 0.7)
            {
                _animationState = BuidingAnimationState.Half;
            }
            else if (num >= 0.7 && num <= 0.9)
            {
                _animationState = BuidingAnimationState.ThreeQuarter;
            }
            else
            {
                _animationState = BuidingAnimationState.Full;
            }
        }
        else
        {
            _animationState = state;
        }
    }

    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);

        Record.RecordResourceProducing resProdRecord = record as Record.RecordResourceProducing;
        if (resProdRecord == null) return;

        // Writes only the stored gold, and only when the record is a RecordResourceProducing.
        resProdRecord.Gold = _gold;
    }

    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);

        Record.RecordResourceProducing resProdRecord = record as Record.RecordResourceProducing;
        if (resProdRecord == null) return;

        _gold = resProdRecord.Gold;
        // Refreshes the fill stage for the restored amount.
        PlayClip(BuidingAnimationState.Idle);
    }

    public override void InitLoot(int baseDiffLv)
    {
        // The loot ceiling is derived from the stored gold and baseDiffLv; the pool starts full
        // and the damage accumulator restarts at zero.
        _avaiableLootGoldCeiling = GameFuncTools.GetLootResource((AutoGenerate.Type.BuildingType)BuildingType, (int)_gold, baseDiffLv);
        _avaiableLootGold = _avaiableLootGoldCeiling;
        _accumulateDamage = 0;
        DebugLog.LogWarning(BuildingName + ", gold " + (int)_gold + ", diff base " + baseDiffLv + ", LootGoldCeiling " + _avaiableLootGoldCeiling);
        base.InitLoot(baseDiffLv);
    }

    public override float TakeDamage(float damage, Unit source)
    {
        damage = base.TakeDamage(damage, source);
        if (damage > 0 && _avaiableLootGoldCeiling > 0 && _avaiableLootGold > 0 && LevelStageConfig.Pvp)
        {
            int maxHp = HpMax;
            // Hits smaller than 1% of max HP loot nothing unless the building is destroyed; e.g.
            // 25 accumulated at 1000 max HP with a 400 ceiling yields 10.
            float percent = _accumulateDamage / maxHp;
            if (percent >= 0.01f || Hp <= 0)
            {
                float loot = (int)(percent * _avaiableLootGoldCeiling);
                if (Hp <= 0)
                {
                    loot = Mathf.CeilToInt(_avaiableLootGold);
                }

                if (loot > _avaiableLootGold)
                {
                    loot = (int)_avaiableLootGold;
                }

                _gold -= loot;
                _avaiableLootGold -= loot;
                _role.ResourceManager.AddLootGold(loot);

                if (loot > 0)
                {
                    PlayLootEffect(LootEffect.gold);
                }

                // Only the damage worth the looted amount is removed, so the rest carries over to
                // the next hit.
                _accumulateDamage -= (loot / _avaiableLootGoldCeiling * maxHp);
            }
        }
        return damage;
    }

    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);
        // Registers the storage with the role's ResourceManager each time the level changes.
        _role.ResourceManager.AddGoldStorage(this);
        AutoGenerate.Data.GoldStorageProperty gs = GetPropertyData(BuildingLevel);
        _goldCapacity = gs.GoldCapacity;
    }

    protected override void SubUpdate()
    {
        base.SubUpdate();
        // Uses the role-wide IsGoldFull, not this storage's own fill; while the building is
        // selected the label is hidden.
        if (!_isSelected && _role.ResourceManager.IsGoldFull())
        {
            ShowFull();
        }
        else
        {
            HideFull();
        }
    }

    /// <summary>
    /// Label created by ShowFull on its first call and reused afterward.
    /// </summary>
    protected ItemLabel _fullStatus;
    bool _showStatus;

    /// <summary>
    /// Needs a top-hint manager. The first call builds the label from the pool, registers it as a
    /// BuildingStatus hint and returns after showing it; later calls only show it again when it is
    /// inactive.
    /// </summary>
    void ShowFull()
    {
        if (_topHintManager == null)
        {
            return;
        }

        if (_fullStatus == null)
        {
            GameObject go = ObjectPoolManager.Instance.CreateObject("ui/FullStatus");
            Level.Instance.AttachGameUI(go.transform);
            _fullStatus = go.GetComponentInChildren<ItemLabel>();
            _fullStatus.FillData(Localization.instance.Get("STATU_RESOURCE_FULL"));
            _topHintManager.Add(go, TopHintType.BuildingStatus, 4);
            _topHintManager.Sort();
            _topHintManager.Show(TopHintType.BuildingStatus);
            _topHintManager.RePosition();
            _fullStatus.transform.localScale = Vector3.one;
            return;
        }

        if (_fullStatus != null && !_fullStatus.gameObject.activeSelf)
        {
            _topHintManager.Show(TopHintType.BuildingStatus);
            _topHintManager.RePosition();
        }
    }

    void HideFull()
    {
        // Hides the hint only when the label exists and is currently visible.
        if (_fullStatus != null && _fullStatus.gameObject.activeSelf)
        {
            _topHintManager.Hide(TopHintType.BuildingStatus);
        }
    }

}
