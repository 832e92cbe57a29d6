/*
 * Supplies level data for a building from the LuckyHouse property and size tables. The upgrade
 * requirement, cost and time come from the next level's property row, while hit points and EXP
 * come from the current level's row. Scale, shadow and position come from the size table for the
 * current level. Upgrades are priced in mana, and the gold cost is fixed at 0.
 */
using UnityEngine;

internal class BuildingLuckyHouse : BuildingBase
{
    public BuildingLuckyHouse(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {

    }

    /// <summary>
    /// Reads the next level's row, BuildingLevel + 1.
    /// </summary>
    public override int UpgradeRequireMainLevel
    {
        get
        {            
            return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int LevelMax
    {
        // The highest level equals the number of rows in the property list.
        get { return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.LuckyHousePropertyList.Count; }
    }

    protected override int GetHpMax
    {
        // Current stats use BuildingLevelNoneZero rather than BuildingLevel.
        get { return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints; }
    }

    public override int UpgradingCostGold
    {
        // Upgrades cost no gold; their price comes from UpgradingCostMana.
        get { return 0; }
    }

    public override int UpgradingCostMana
    {
        get { return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostMana; }
    }

    public override int EXP
    {
        // Experience is read from the current level's row.
        get { return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp; }
    }

    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }

    public AutoGenerate.Data.LuckyHouseProperty GetPropertyData(int level)
    {
        // Returns the property row for any requested level.
        return CharacterDefineData.Instance.Manager.LuckyHousePropertyData.GetPropertyByKeyName(level);
    }

    public AutoGenerate.Data.LuckyHouseSizeProperty GetSizePropertyData(int level)
    {
        // Returns the size row for any requested level.
        return CharacterDefineData.Instance.Manager.LuckyHouseSizePropertyData.GetPropertyByKeyName(level);
    }

    /// <summary>
    /// Every scale, shadow and position value below reads the size row for the current level.
    /// </summary>
    public override float ScaleX
    {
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
}
