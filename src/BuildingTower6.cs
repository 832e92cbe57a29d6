/*
 * Supplies a tower building's per-level numbers by reading rows from the Tower6 property and size
 * tables in CharacterDefineData.Instance.Manager, overriding BuildingTower1's values. HP, combat
 * stats, EXP, scale, shadow and position values read the row for BuildingLevelNoneZero. Upgrade
 * requirements read the row for BuildingLevel + 1, the level being upgraded to. No per-instance
 * state is kept, so every getter does a fresh lookup and follows the building level as soon as it
 * changes.
 */
using AutoGenerate.Data;
using AutoGenerate.Type;
using System;
using UnityEngine;

internal class BuildingTower6 : BuildingTower1
{
    /// <summary>
    /// Three beat-back tuning values, each 1f; being const, they are fixed at compile time rather
    /// than read from the Tower6 tables like the other values.
    /// </summary>
    public const float BeatBackRemove = 1f;
    public const float BeatBackVelocity = 1f;
    public const float BeatBackPauseAITime = 1f;

    /// <summary>
    /// Passes every argument unchanged to BuildingTower1; everything specific to this tower comes
    /// from the overrides below.
    /// </summary>
    public BuildingTower6(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize) : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    public override int LevelMax
    {
        get
        {
            // The top level is the row count of the Tower6 property list, and GetRange clamps
            // requested levels to this count.
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.Tower6PropertyList.Count;
        }
    }

    protected override int GetHpMax
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Hitpoints;
        }
    }

    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Reads the next level's row: at BuildingLevel 3 this returns the main building level
            // required by row 4, while GetHpMax still reads row 3.
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int UpgradingCostGold
    {
        get
        {
            // Like UpgradeRequireMainLevel, the cost comes from the row one above the current
            // level, not from BuildingLevelNoneZero.
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevel + 1).UpgradingCostGold;
        }
    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevel + 1).UpgradingTime;
        }
    }

    public AutoGenerate.Data.Tower6Property GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(level);
    }

    /// <summary>
    /// Size and placement values come from a separate size table keyed by level numbers; the ten
    /// visual getters below all pass BuildingLevelNoneZero.
    /// </summary>
    public AutoGenerate.Data.Tower6SizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.Tower6SizePropertyData.GetPropertyByKeyName(level);
    }

    public override float ScaleX
    {
        get
        {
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

    public override float Dps
    {
        get
        {
            // Uses BuildingLevelNoneZero, so at level 0 this looks up key 1, like HP, size and EXP.
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Dps;
        }
    }

    public override float Range
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Range;
        }
    }

    /// <summary>
    /// Clamps the requested level before the lookup: 0 becomes 1 and anything above LevelMax
    /// becomes LevelMax, so with 8 rows GetRange(12) returns row 8's range.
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
        return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(level).Range;
    }

    public override DamageType DamageType
    {
        get
        {
            // Damage and target kinds come from the same row as Dps and Range, so they change
            // together when the level changes.
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).DamageType;
        }
    }

    public override TargetType TargetType
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).TargetType;
        }
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(this.BuildingLevelNoneZero).Exp;
        }
    }
}
