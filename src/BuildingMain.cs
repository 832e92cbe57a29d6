/*
 * Models the main base building. It holds a gold and a mana balance and reads its stats, upgrade
 * costs and layout from the main-building tables by level. Once built, it registers itself as the
 * role's main building. Each level-up hands it to the role's resource manager as main storage and
 * reloads its capacities. In PvP, InitLoot fixes how much of each balance can be looted, and
 * TakeDamage then turns accumulated damage into loot by moving amounts from the balances into the
 * resource manager's loot totals. Saving and loading go through a RecordResourceProducing record.
 */
using UnityEngine;
using System.Collections.Generic;

using AutoGenerate.Data;
using Record;
using AutoGenerate.Type;

/// <summary>
/// 主基地建筑
/// </summary>
class BuildingMain : BuildingBase
{

    /// <summary>
    /// Gold and mana are kept only as byte buffers. The _gold and _mana properties below turn them
    /// to and from float through BufferBite, and a null buffer reads as 0.
    /// </summary>
    private byte[] _goldbytes;
    private byte[] _manabytes;

    /// <summary>
    /// Every read decodes the buffer and every write replaces it with a new one from
    /// BufferBite.Bite, so a compound update such as _gold -= x decodes, computes and then
    /// re-encodes.
    /// </summary>
    private float _gold
    {
        get
        {
            return this._goldbytes == null ? 0 : BufferBite.DebiteFloat(this._goldbytes);
        }
        set
        {
            this._goldbytes = BufferBite.Bite(value);
        }
    }
    private float _mana
    {
        get
        {
            float value = this._manabytes == null ? 0 : BufferBite.DebiteFloat(this._manabytes);
            return value;
        }
        set
        {
            this._manabytes = BufferBite.Bite(value);
        }
    }
    /// <summary>
    /// Capacities are set only in UpgradeLevel, from the row of the current level, and stay 0 until
    /// that runs.
    /// </summary>
    private int _goldCapacity;
    private int _manaCapacity;
    public BuildingMain(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    /// <summary>
    /// 升级大本后允许建造的其他建筑的等级
    /// </summary>
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // No table row is read here: the value is simply the main building's current level.
            return this.BuildingLevel;
        }
    }
    /// <summary>
    /// 所有升级的最高等级
    /// </summary>
    public override int LevelMax
    {
        get
        {
            // The maximum level equals the number of rows in the main-building property list, so
            // adding a row raises the cap.
            return CharacterDefineData.Instance.Manager.MainBuildingPropertyData.MainBuildingPropertyList.Count;
        }
    }

    protected override int GetHpMax
    {
        get
        {
            // HP, EXP and layout use BuildingLevelNoneZero, while upgrade cost and time use
            // BuildingLevel + 1, the row of the level being upgraded to.
            return CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints;
        }
    }

    public override int UpgradingCostGold
    {
        get
        {
            // Reads the next level's row; for example, at level 2 the gold cost comes from the row
            // keyed 3.
            return CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold;
        }
    }

    public override int UpgradingCostMana
    {
        get
        {

            // Upgrading the main building never costs mana.
            return 0;
        }

    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }

    /// <summary>
    /// Returns the table row for any level; UpgradeLevel uses it to load the capacities.
    /// </summary>
    public MainBuildingProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level);
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp;
        }
    }

    /// <summary>
    /// Layout comes from a separate size table keyed by the same levels. Each scale, shadow and
    /// position override below reads one field of the row for BuildingLevelNoneZero.
    /// </summary>
    public MainBuildingSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.MainBuildingSizePropertyData.GetPropertyByKeyName(level);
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

    public int GoldCapacity
    {
        get
        {
            return this._goldCapacity;
        }
    }

    public int ManaCapacity
    {
        get
        {
            return this._manaCapacity;
        }
    }

    public float Gold
    {
        get
        {
            return this._gold;
        }
    }

    /// <summary>
    /// Adds with no cap against GoldCapacity.
    /// </summary>
    public void AddGold(float gold)
    {
        this._gold += gold;
    }

    /// <summary>
    /// Subtracts and then clamps at zero, so costing 50 from a balance of 30 leaves 0, not -20.
    /// </summary>
    public void CostGold(float gold)
    {
        this._gold -= gold;
        this._gold = System.Math.Max(0, this._gold);

    }

    public float Mana
    {
        get
        {
            return this._mana;
        }
    }

    /// <summary>
    /// As with AddGold, no cap against ManaCapacity is applied here.
    /// </summary>
    public void AddMana(float mana)
    {
        this._mana += mana;
    }

    /// <summary>
    /// Clamped at zero in the same way as CostGold.
    /// </summary>
    public void CostMana(float mana)
    {
        this._mana -= mana;
        this._mana = System.Math.Max(0,this._mana);

    }

    /// <summary>
    /// Fills two parallel lists for the given main level, where limitNums[i] is the count allowed
    /// for buildingTypes[i]. Both lists are cleared first and the Main type is skipped. Types whose
    /// limit is 0 or less are left out, so the lists can end up empty.
    /// </summary>
    public void GetBuildingLimitNums(int level, List<BuildingType> buildingTypes, List<int> limitNums)
    {
        buildingTypes.Clear();
        limitNums.Clear();
        foreach (BuildingType type in System.Enum.GetValues(typeof(BuildingType)))
        {
            if (type == AutoGenerate.Type.BuildingType.Main)
                continue;
            int limitNum = BuildingFactory.LimitNum((int)type, level);
            if (limitNum > 0)
            {
                buildingTypes.Add(type);
                limitNums.Add(limitNum);
            }
        }
    }

    /// <summary>
    /// Base fields are always written. The balances are added only when the record is a
    /// RecordResourceProducing, and mana goes into its Energy field.
    /// </summary>
    public override void WriteFuncRecord(RecordBase recordbase)
    {
        base.WriteFuncRecord(recordbase);
        RecordResourceProducing record = recordbase as RecordResourceProducing;
        if (record == null)
        {
            return;
        }
        record.Gold = this._gold;
        record.Energy = this._mana;
    }

    /// <summary>
    /// Mirrors WriteFuncRecord: base fields first, then gold and Energy are read into the balances
    /// if the record type matches.
    /// </summary>
    public override void ReadFuncRecord(RecordBase recordbase)
    {
        base.ReadFuncRecord(recordbase);
        RecordResourceProducing record = recordbase as RecordResourceProducing;
        if (record == null)
        {
            return;
        }
        this._gold = record.Gold;
        this._mana = record.Energy;
    }

    /// <summary>
    /// GameFuncTools.GetLootResource turns each truncated balance and baseDiffLv into a loot
    /// ceiling. The available amounts start at those ceilings and accumulated damage restarts at 0.
    /// The base call comes last, after these fields are set.
    /// </summary>
    public override void InitLoot(int baseDiffLv)
    {

        _avaiableLootGoldCeiling = GameFuncTools.GetLootResource((BuildingType)(this.BuildingType), (int)_gold, baseDiffLv);
        _avaiableLootManaCeiling = GameFuncTools.GetLootResource((BuildingType)(this.BuildingType), (int)_mana, baseDiffLv);
 
        _avaiableLootGold = _avaiableLootGoldCeiling;
        _avaiableLootMana = _avaiableLootManaCeiling;
        _accumulateDamage = 0;
        DebugLog.LogWarning(this.BuildingName + ", gold " + (int)_gold + ", diff base " + baseDiffLv + ", LootGoldCeiling " + this._avaiableLootGoldCeiling);
        DebugLog.LogWarning(this.BuildingName + ", mana " + (int)_mana + ", diff base " + baseDiffLv + ", LootManaCeiling " + this._avaiableLootManaCeiling);

        base.InitLoot(baseDiffLv);
    }
    /// <summary>
    /// After the base build, this building becomes the role's main building; Build below does the
    /// same on the normal path.
    /// </summary>
    public override void BuildImmediate(Record.RecordBuildingInfo record,bool editor)
    {
        base.BuildImmediate(record, editor);
        _role.BuildingMain = this;
    }

    public override void Build()
    {
        base.Build();
        _role.BuildingMain = this;
    }

    /// <summary>
    /// In PvP, damage gathers in _accumulateDamage and is paid out as loot once it reaches 1% of
    /// max HP or the building falls. Example: with max HP 1000, 15 accumulated and a gold ceiling
    /// of 2000, percent is 0.015 and gives 30 gold. That gold is taken from _gold and the available
    /// amount and added to the loot. Then 30 / 2000 * 1000 = 15 is removed from the accumulated
    /// damage, bringing it back to 0.
    /// </summary>
    public override float TakeDamage(float damage, Unit source)
    {
        damage = base.TakeDamage(damage, source);
        if (damage > 0 && LevelStageConfig.Pvp)
        {

            int hp_max = this.HpMax;
            float percent = _accumulateDamage / hp_max;
            // Below 1%, nothing is looted and the damage keeps adding up for later hits.
            if (percent >= 0.01f || Hp <= 0)
            {
                float gold = 0, mana = 0;
                int lootResource = 0;
                if(_avaiableLootGold > 0)
                {
                    gold = (int)(percent * _avaiableLootGoldCeiling);
                    if (Hp <= 0)
                    {
                        // At zero HP, the rest of the available gold is taken, rounded up. The
                        // check below then caps it at the truncated available amount; for example,
                        // 12.4 becomes 13 and is then cut to 12.
                        gold = Mathf.CeilToInt(_avaiableLootGold);
                    }
                    if (gold > _avaiableLootGold)
                        gold = (int)_avaiableLootGold;
                    _gold -= gold;
                    _avaiableLootGold -= gold;
                    _role.ResourceManager.AddLootGold(gold);

                    if (gold > 0)
                    {
                        // lootResource acts as flags (1 gold, 2 mana, 3 both) and picks which loot
                        // effect plays.
                        lootResource = 1;
                    }
                }
                if(_avaiableLootMana > 0)
                {
                    mana = (int)(percent * _avaiableLootManaCeiling);
                    if (Hp <= 0)
                    {
                        mana = Mathf.CeilToInt(_avaiableLootMana);
                    }
                    if (mana > _avaiableLootMana)
                        mana = (int)_avaiableLootMana;
                    _mana -= mana;
                    _avaiableLootMana -= mana;
                    _role.ResourceManager.AddLootMana(mana);

                    if(mana > 0)
                    {
                        if (lootResource == 1)
                        {
                            lootResource = 3;
                        }
                        else
                        {
                            lootResource = 2;
                        }
                    }
                }
                if(lootResource == 1)
                {
                    PlayLootEffect(LootEffect.gold);
                }
                else if(lootResource == 2)
                {
                    PlayLootEffect(LootEffect.mana);
                }
                else if (lootResource == 3)
                {
                    PlayLootEffect(LootEffect.both);
                }

                // Only one share is removed from the accumulated damage: the gold share when gold
                // is the larger payout, otherwise the mana share. When nothing was paid, the
                // damage is kept.
                if(gold > mana && gold > 0)
                {
                    _accumulateDamage -= gold / _avaiableLootGoldCeiling * hp_max;
                }
                else if(mana > 0)
                {
                    _accumulateDamage -= mana / _avaiableLootManaCeiling * hp_max;
                }

            }
        }

        return damage;
    }

    /// <summary>
    /// After the base level change, the building is handed to the resource manager as main storage,
    /// and both capacities are reloaded from the row of the new BuildingLevel.
    /// </summary>
    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);

        _role.ResourceManager.SetMainStorage(this);
        
        MainBuildingProperty propertydata = GetPropertyData(BuildingLevel);
        this._goldCapacity = propertydata.GoldCapacity;
        this._manaCapacity = propertydata.ManaCapacity;

    }

	public override Vector3 GetDoorPositon ()
	{
		// The door position is the building's own position.
		return this.Position;
	}
	
}
