/*
 * Supplies a second tower type's per-level numbers from the Tower7 property and size tables in
 * CharacterDefineData.Instance.Manager, overriding BuildingTower1's values. Current-level HP,
 * combat stats, EXP and all visual scale, shadow and position offsets look up
 * BuildingLevelNoneZero. Upgrade gold, time and required main building level look up BuildingLevel
 * + 1. The class holds no fields, so each getter re-queries the tables on every call.
 */
using AutoGenerate.Data;
using AutoGenerate.Type;
using System;
using UnityEngine;

internal class BuildingTower7 : BuildingTower1
{
    /// <summary>
    /// Forwards all arguments unchanged to BuildingTower1.
    /// </summary>
    public BuildingTower7(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize) : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    public override int LevelMax
    {
        get
        {
            // The row count of the Tower7 property list serves as the highest level; GetRange
            // clamps to it.
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.Tower7PropertyList.Count;
        }
    }

    protected override int GetHpMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Hitpoints;
        }
    }

    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Looks one level ahead: at BuildingLevel 0 this reads row 1, the requirement for the
            // first build or upgrade, while current-level getters also read row 1 through
            // BuildingLevelNoneZero.
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int UpgradingCostGold
    {
        get
        {
            // Gold cost and, below, upgrade time read the same next-level row as
            // UpgradeRequireMainLevel.
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevel + 1).UpgradingCostGold;
        }
    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevel + 1).UpgradingTime;
        }
    }

    public AutoGenerate.Data.Tower7Property GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(level);
    }

    public override float ScaleX
    {
        get
        {
            // Every visual getter from here to PosZ reads GetSizePropertyData with
            // BuildingLevelNoneZero, so sprite and shadow placement switch rows together with HP
            // and combat stats.
            return GetSizePropertyData(this.BuildingLevelNoneZero).ScaleX;
        }
    }

    public override float ScaleY
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).ScaleY;
        }
    }

    public override float ShadowScaleX
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).ShadowScaleX;
        }
    }

    public override float ShadowScaleY
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).ShadowScaleY;
        }
    }

    public override float ShadowPosX
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).ShadowPosX;
        }
    }

    public override float ShadowPosY
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).ShadowPosY;
        }
    }

    public override float ShadowPosZ
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).ShadowPosZ;
        }
    }

    public override float PosX
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).PosX;
        }
    }

    public override float PosY
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).PosY;
        }
    }

    public override float PosZ
    {
        get
        {
            return GetSizePropertyData(this.BuildingLevelNoneZero).PosZ;
        }
    }

    /// <summary>
    /// Looks up the separate Tower7 size table rather than the property table; it is public, so
    /// callers can fetch size data for any level.
    /// </summary>
    public AutoGenerate.Data.Tower7SizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.Tower7SizePropertyData.GetPropertyByKeyName(level);
    }

    public override float Dps
    {
        get
        {
            // Combat values use BuildingLevelNoneZero, so level 0 queries key 1.
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Dps;
        }
    }

    public override float Range
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Range;
        }
    }

    /// <summary>
    /// Adjusts only two cases before the lookup: level 0 becomes 1 and anything above LevelMax
    /// becomes LevelMax, so with 5 rows GetRange(9) returns row 5's range.
    /// </summary>
    public override float GetRange(int level)
    {
        if (level == 0)
        {
            level = 1;
        }
        if (level > LevelMax)
        {
            level = LevelMax;
        }
        return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(level).Range;
    }

    public override DamageType DamageType
    {
        get
        {
            // DamageType and TargetType read the same current-level row as Dps and Range, keeping
            // a tower's attack profile consistent for one level.
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).DamageType;
        }
    }

    public override TargetType TargetType
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).TargetType;
        }
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Exp;
        }
    }
}
