/*
 * Specializes the Tower1 building for another tower kind by pointing its stat and layout getters
 * at the Tower2 property and size tables. Sprite setup, the frozen-bar countdown, pausing and the
 * getters that forward to the unit are inherited unchanged. Current-level values read the row for
 * the building's level, and upgrade figures read the row keyed BuildingLevel + 1. GetRange clamps
 * any given level into the range 1 to LevelMax.
 */
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;


class BuildingTower2 : BuildingTower1
{
    public const float BeatBackVelocity = -0.1f;

    public BuildingTower2(Role role,TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
        

    }

    /////////////////////////////////////////////////////////////////////////////////
    // Building Interface
    //===========================================================================================
    public override int LevelMax
    {
        get
        {
            // This is the row count of the Tower2 property list; because LevelMax is virtual,
            // every inherited level clamp in Tower1 also uses this count.
            return CharacterDefineData.Instance.Manager.Tower2PropertyData.Tower2PropertyList.Count;
        }
    }
    //===========================================================================================
    protected override int GetHpMax
    {
        get
        {
            // Hit points come from the current-level row.
            Tower2Property data = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);

            return data.Hitpoints;
        }
    }
    //===========================================================================================
    public override int UpgradeRequireMainLevel
    {
        get
        {
            // Upgrade figures use the next level's row: at level 2 this reads key 3, the level the
            // upgrade would reach.
            Tower2Property data = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.MainBuildingLv;
        }
    }
    //===========================================================================================
    public override int UpgradingCostGold
    {
        get
        {
            // Gold cost comes from the same next-level row; the mana cost is inherited and stays
            // 0.
            Tower2Property data = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.UpgradingCostGold;
        }
    }
    //===========================================================================================
    public override int UpgradingTime
    {
        get
        {
            // Upgrade duration, again from the row keyed BuildingLevel + 1.
            Tower2Property data = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevel + 1);
            return data.UpgradingTime;
        }
    }
    //===========================================================================================
  
    public Tower2Property GetPropertyData(int level)
    {
        // Hides Tower1.GetPropertyData instead of overriding it, so a call through a
        // BuildingTower1-typed reference still reaches the Tower1 table; the level is passed
        // unclamped.
        Tower2Property  data = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(level);
        return data;
    }
    public Tower2SizeProperty GetSizePropertyData(int level)
    {
        // Also hides the base method, and reads the Tower2 size table with the raw level.
        var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(level);
        return data;
    }
    public override float ScaleX
    {
        get
        {
            // The inherited CreateSpriteAnimation applies this value to both sprite axes.
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ScaleX;
        }
    }
    //===========================================================================================
    public override float ScaleY
    {
        get
        {
            // Read from the same current-level size row as ScaleX.
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ScaleY;
        }
    }
    //===========================================================================================
    public override float ShadowScaleX
    {
        get
        {
            // Shadow scale and the three shadow offsets below size and place the shadow that
            // CreateSpriteAnimation instantiates.
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowScaleX;
        }
    }
    //===========================================================================================
    public override float ShadowScaleY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowScaleY;
        }
    }
    //===========================================================================================
    public override float ShadowPosX
    {
        get
        {
            // The offset is added to the shadow's world position after the shadow is parented to
            // the block root.
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosX;
        }
    }
    //===========================================================================================
    public override float ShadowPosY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosY;
        }
    }
    //===========================================================================================
    public override float ShadowPosZ
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.ShadowPosZ;
        }
    }
    public override float PosX
    {
        get
        {
            // PosX, PosY and PosZ all read the current-level size row.
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosX;
        }
    }
    //===========================================================================================
    public override float PosY
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosY;
        }
    }
    //===========================================================================================
    public override float PosZ
    {
        get
        {
            var data = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.PosZ;
        }
    }
  
    //===========================================================================================

    public  override float Dps
    {
        get
        {
            // DPS for the current level, from the Tower2 property table.
            return CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Dps;
        }
    }
    public override float Range
    {
        get
        {
            return CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Range;
        }
    }
    public override float GetRange(int level)
    {
        // Only 0 is raised to 1, and values above LevelMax drop to it; for example, level 9 with 6
        // rows reads row 6.
        if (level == 0)
            level = 1;
        if (level > LevelMax)
        {
            level = LevelMax;
        }
        // This per-level lookup reads the Tower2 table, not Tower1's.
        return CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(level).Range;
    }
    //===========================================================================================
    public override DamageType DamageType
    {
        get
        {
            // Current-level damage type from the Tower2 table.
            return CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).DamageType;
        }
    }
    //===========================================================================================
    public override TargetType TargetType
    {
        get
        {
            // Target type is only available for the current level; there is no per-level variant.
            return CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).TargetType;
        }
    }
    //===========================================================================================
    public override int EXP
    {
        get
        {
            // Experience value from the current-level row.
            var data = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(BuildingLevelNoneZero);
            return data.Exp;
        }
    }
}
