/*
 * Models a mana storage building, plus an ordering of such buildings by free space. A storage
 * keeps a mana balance and a capacity, which is loaded per level in UpgradeLevel; that method also
 * registers the storage with the role's resource manager. Changes to the balance request the Idle
 * clip, and SetAnimationState maps an Idle request to a fill-level stage. In PvP, InitLoot and
 * TakeDamage pay out stored mana as loot from accumulated damage. Each frame, SubUpdate shows or
 * hides a pooled full badge based on whether the role's mana storage as a whole is full.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using AutoGenerate.Data;
using Record;

/// <summary>
/// Orders storages by free space, most free first. For example, x with 300 free and y with 100 free
/// gives -200, so x sorts ahead. The difference is truncated to int, so free space differing by
/// less than 1 compares as equal.
/// </summary>
class BuildingManaStorageFreeComparison : IComparer<BuildingManaStorage>
{

    public BuildingManaStorageFreeComparison()
    {
    }

    public int Compare(BuildingManaStorage x, BuildingManaStorage y)
    {
        float xFree = x.ManaCapacity - x.Mana;
        float yFree = y.ManaCapacity - y.Mana;
        return (int)(yFree - xFree);
    }
}
/// <summary>
/// 法力存储建筑
/// </summary>
class BuildingManaStorage : BuildingBase
{
    /// <summary>
    /// Held mana lives only in this buffer; _mana decodes it on read (null reads as 0) and
    /// re-encodes it on write.
    /// </summary>
    private byte[] _manabytes;

    private float _mana
    {
        get
        {
            return this._manabytes == null ? 0 : BufferBite.DebiteFloat(this._manabytes);
        }
        set
        {
            this._manabytes = BufferBite.Bite(value);
        }
    }
    /// <summary>
    /// Set from the level's row in UpgradeLevel, and 0 until then.
    /// </summary>
    private int _manaCapacity;
    public BuildingManaStorage(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    /// <summary>
    /// 升级建筑需要的大本等级
    /// </summary>
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // The requirement comes from the next level's row; for example, level 1 reads
            // MainBuildingLv from row 2.
            return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }
    /// <summary>
    /// 所有升级的最高等级
    /// </summary>
    public override int LevelMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.ManaStoragePropertyList.Count;
        }
    }

    protected override int GetHpMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints;
        }
    }
    /// <summary>
    /// 升级需要的金币
    /// </summary>
    public override int UpgradingCostGold
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold;
        }
    }
    /// <summary>
    /// 升级需要的法力
    /// </summary>
    public override int UpgradingCostMana
    {
        get
        {

            // Upgrading never costs mana.
            return 0;
        }

    }

    /// <summary>
    /// 升级需要的时间
    /// </summary>
    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }


    public ManaStorageProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.GetPropertyByKeyName(level);
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ManaStoragePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp;
        }
    }
    /// <summary>
    /// Layout comes from a separate size table. Each scale, shadow and position override below
    /// reads one field of the row for BuildingLevelNoneZero.
    /// </summary>
    public ManaStorageSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ManaStorageSizePropertyData.GetPropertyByKeyName(level);
    }


    public override float ScaleX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ScaleX;
        }
    }


    public override float ScaleY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ScaleY;
        }
    }


    public override float ShadowScaleX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX;
        }
    }


    public override float ShadowScaleY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY;
        }
    }

    public override float ShadowPosX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX;
        }
    }


    public override float ShadowPosY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY;
        }
    }


    public override float ShadowPosZ
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ;
        }
    }

    public override float PosX
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).PosX;
        }
    }


    public override float PosY
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).PosY;
        }
    }


    public override float PosZ
    {
        get
        {
            return GetSizePropertyData(BuildingLevelNoneZero).PosZ;
        }
    }

    public int ManaCapacity
    {
        get
        {
            return this._manaCapacity;
        }
    }
    public float Mana
    {
        get
        {
            return this._mana;
        }
    }

    /// <summary>
    /// No cap against ManaCapacity is applied, and the Idle clip is requested after each change.
    /// </summary>
    public void AddMana(float mana)
    {
        this._mana += mana;
        this.PlayClip(BuidingAnimationState.Idle);
    }

    /// <summary>
    /// Clamped at zero; for example, costing 80 from 50 leaves 0.
    /// </summary>
    public void CostMana(float mana)
    {
        this._mana -= mana;
        this._mana = Math.Max(0, this._mana);
        this.PlayClip(BuidingAnimationState.Idle);
    }

    /// <summary>
    /// Mana is written without truncation. The Idle clip is requested only when the record type
    /// matches.
    /// </summary>
    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);
        RecordResourceProducing funcRecord = record as RecordResourceProducing;
        if (funcRecord == null)
        {
            return;
        }
        funcRecord.Energy = this._mana;
        this.PlayClip(BuidingAnimationState.Idle);
    }

    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);
        RecordResourceProducing funcRecord = record as RecordResourceProducing;
        if (funcRecord == null)
        {
            return;
        }
        this._mana = funcRecord.Energy;
        this.PlayClip(BuidingAnimationState.Idle);
    }

    public override void InitLoot(int baseDiffLv)
    {

        // The loot ceiling comes from the truncated balance and baseDiffLv. All of it starts
        // available, and accumulated damage is reset before the base call.
        _avaiableLootManaCeiling = GameFuncTools.GetLootResource((AutoGenerate.Type.BuildingType)(this.BuildingType), (int)_mana, baseDiffLv);

        _avaiableLootMana = _avaiableLootManaCeiling;
        _accumulateDamage = 0;
        DebugLog.LogWarning(this.BuildingName + ", mana " + (int)_mana + ", diff base " + baseDiffLv + ", LootManaCeiling " + this._avaiableLootManaCeiling);

        base.InitLoot(baseDiffLv);
    }

    /// <summary>
    /// An Idle request becomes a stage chosen by fill fraction: below 0.2 Idle, 0.2 to 0.45
    /// Quarter, above 0.45 and below 0.7 Half, 0.7 to 0.9 ThreeQuarter, and above 0.9 Full.
    /// Example: 600 of 1000 is 0.6, which gives Half. With zero capacity the fraction stays 0 and
    /// the state is Idle. Any other requested state is stored as given.
    /// </summary>
    public override void SetAnimationState(BuidingAnimationState state)
    {
        if (state == BuidingAnimationState.Idle)
        {
            float fullPercent = 0f;
            if (ManaCapacity != 0)
            {
                fullPercent = Mana / (float)ManaCapacity;
            }

            if (fullPercent < 0.2)
            {
                _animationState = BuidingAnimationState.Idle;
            }
            else if (fullPercent >= 0.2 && fullPercent <= 0.45)
            {
                _animationState = BuidingAnimationState.Quarter;
            }
            else if (fullPercent > 0.45 && fullPercent < 0.7)
            {
                _animationState = BuidingAnimationState.Half;
            }
            else if (fullPercent >= 0.7 && fullPercent <= 0.9)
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

    public override float TakeDamage(float damage, Unit source)
    {
        // Uses the same loot rule as the mana source, drawing on this storage's balance. Payout
        // starts at 1% of max HP in accumulated damage, and the paid share, mana / ceiling * max
        // HP, is then removed from that damage.
        damage = base.TakeDamage(damage, source);
        if (damage > 0 && _avaiableLootManaCeiling > 0 && _avaiableLootMana > 0 && LevelStageConfig.Pvp)
        {

            int hp_max = this.HpMax;
            float percent = _accumulateDamage / hp_max;
            if (percent >= 0.01f || Hp <= 0)
            {

                float mana = (int)(percent * _avaiableLootManaCeiling);
                if (Hp <= 0)
                {
                    // At zero HP, the remaining amount is taken, rounded up, and then capped at
                    // the truncated available amount.
                    mana = Mathf.CeilToInt(_avaiableLootMana);
                }
                if (mana > _avaiableLootMana)
                    mana = (int)_avaiableLootMana;
                _mana -= mana;
                _avaiableLootMana -= mana;
                _role.ResourceManager.AddLootMana(mana);

                if (mana > 0)
                {
                    PlayLootEffect(LootEffect.mana);
                }
                 _accumulateDamage -= mana / _avaiableLootManaCeiling * hp_max;


            }
        }
        return damage;
    }
    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);

        // Registers with the resource manager after the base level change, then reloads the
        // capacity for the new level.
        _role.ResourceManager.AddManaStorage(this);
        
        ManaStorageProperty propertydata = GetPropertyData(BuildingLevel);
        this._manaCapacity = propertydata.ManaCapacity;
    }



    protected override void SubUpdate()
    {
        base.SubUpdate();
        // The badge follows the role's total mana, not this building's own balance, and it is
        // hidden while this building is selected.
        if (!this._isSelected && this._role.ResourceManager.IsManaFull())
        {
            this.ShowFull();
        }
        else
        {
            this.HideFull();
        }
    }



    #region UI提示

    /// <summary>
    /// 能量满
    /// </summary>
    protected ItemLabel _fullStatus;
    private bool _showStatus = false;

    /// <summary>
    /// 能源已满
    /// </summary>
    private void ShowFull()
    {
        // Without a top hint manager there is nowhere to attach the badge, so nothing is shown.
        if (this._topHintManager == null)
        {
            return;
        }

        // The badge is taken from the object pool only once and kept in _fullStatus; later calls
        // just show it again if it was hidden.
        if (this._fullStatus == null)
        {
            GameObject gameobject = ObjectPoolManager.Instance.CreateObject("ui/FullStatus");
            Level.Instance.AttachGameUI(gameobject.transform);
            this._fullStatus = gameobject.GetComponentInChildren<ItemLabel>();
            this._fullStatus.FillData(Localization.instance.Get("STATU_RESOURCE_FULL"));
            // Registered as a BuildingStatus hint with 4.0f as the last argument, then sorted,
            // shown and repositioned.
            this._topHintManager.Add(gameobject, TopHintType.BuildingStatus, 4.0f);
            this._topHintManager.Sort();
            this._topHintManager.Show(TopHintType.BuildingStatus);
            this._topHintManager.RePosition();
            this._fullStatus.transform.localScale = Vector3.one;
        }
        else
        {
            if (this._fullStatus && !this._fullStatus.gameObject.activeSelf)
            {
                this._topHintManager.Show(TopHintType.BuildingStatus);
                this._topHintManager.RePosition();
            }
        }
    }

    /// <summary>
    /// 能源未满
    /// </summary>
    private void HideFull()
    {
        // Acts only on an existing, active badge, so repeated calls from SubUpdate do nothing
        // more.
        if (this._fullStatus && this._fullStatus.gameObject.activeSelf)
        {
            this._topHintManager.Hide(TopHintType.BuildingStatus);
        }
    }

    #endregion
}
