/*
 * Gives the fifth tower kind its numbers by overriding Tower1's table getters to read the Tower5
 * property and size tables, and inherits all behaviour. Sprite setup, the frozen-bar countdown, AI
 * pausing and the getters that forward to the unit come from Tower1. Current-level rows supply hit
 * points, layout, DPS, range, damage type, target type and experience, while the next level's row
 * supplies upgrade requirement, gold cost and time. GetRange clamps its level argument to the
 * range 1 to LevelMax.
 */
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

class BuildingTower5 : BuildingTower1
{
    public BuildingTower5(Role role,TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }
    /////////////////////////////////////////////////////////////////////////////////////
    // Building Interface
    //===========================================================================================
    public override int LevelMax
    {
        get
        {
            // The number of Tower5 rows; the level clamps inherited from Tower1 use this value
            // through the virtual LevelMax.
            return CharacterDefineData.Instance.Manager.Tower5PropertyData.Tower5PropertyList.Count;

        }
    }
    //===========================================================================================
    protected override int GetHpMax
    {
        get
        {
            // Hit points of the current level.
            Tower5Property data = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.Hitpoints;
        }
    }
    //===========================================================================================
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Next-level row: a level 5 tower reads key 6 to get the main-building level its
            // upgrade requires.
            Tower5Property data = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.MainBuildingLv;
        }
    }
    //===========================================================================================
    public override int UpgradingCostGold
    {
        get
        {
            // Gold needed for the next level.
            Tower5Property data = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.UpgradingCostGold;
        }
    }
    //===========================================================================================
    public override int UpgradingTime
    {
        get
        {
            // Time needed for the next level.
            Tower5Property data = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.UpgradingTime;
        }
    }
    //===========================================================================================

    public Tower5Property GetPropertyData(int level)
    {
        // Hides Tower1's method instead of overriding it, so the reference's static type picks the
        // table. The level goes in unclamped.
        Tower5Property  data = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(level);
        return data;
    }
    public Tower5SizeProperty GetSizePropertyData(int level)
    {
        // Another hiding method; it reads the Tower5 size table at the given level.
        var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(level);
        return data;
    }
    public override float ScaleX
    {
        get
        {
            // The inherited sprite setup uses this value for both sprite axes.
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ScaleX;
        }
    }
    //===========================================================================================
    public override float ScaleY
    {
        get
        {
            // Same current-level size row as ScaleX.
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ScaleY;
        }
    }
    //===========================================================================================
    public override float ShadowScaleX
    {
        get
        {
            // Becomes the X component of the shadow sprite's scale when the shadow is created.
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowScaleX;
        }
    }
    //===========================================================================================
    public override float ShadowScaleY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowScaleY;
        }
    }
    //===========================================================================================
    public override float ShadowPosX
    {
        get
        {
            // Added to the shadow's world position after it is parented to the block root.
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosX;
        }
    }
    //===========================================================================================
    public override float ShadowPosY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosY;
        }
    }
    //===========================================================================================
    public override float ShadowPosZ
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosZ;
        }
    }
    public override float PosX
    {
        get
        {
            // Position values come from the current-level size row.
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosX;
        }
    }
    //===========================================================================================
    public override float PosY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosY;
        }
    }
    //===========================================================================================
    public override float PosZ
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosZ;
        }
    }
   
    //===========================================================================================
    public override float Dps
    {
        get
        {
            // Uses BuildingLevelNoneZero. GetDps(level) is not overridden and reads the Tower1
            // table.
            return CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Dps;
        }
    }
    //===========================================================================================
    public override float Range
    {
        get
        {
            // Current-level range from the Tower5 table.
            return CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Range;
        }
    }
    //===========================================================================================
    public override float GetRange(int level)
    {
        // Only 0 is raised to 1, and values above LevelMax are capped; for instance, level 10 with
        // 4 rows reads row 4.
        if (level == 0)
            level = 1;
        if (level > LevelMax)
        {
            level = LevelMax;
        }
        // This per-level lookup reads the Tower5 table.
        return CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(level).Range;
    }
    //===========================================================================================
    public override DamageType DamageType
    {
        get
        {
            // Current-level damage type from the Tower5 table.
            return CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).DamageType;
        }
    }
    //===========================================================================================
    public override TargetType TargetType
    {
        get
        {
            // Target type for the current level.
            return CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).TargetType;
        }
    }
    //===========================================================================================
    public override int EXP
    {
        get
        {
            // Experience value from the current-level row.
            var data = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.Exp;
        }
    }
}
