/*
 * Supplies level data for a trap building from the HeavyTrap property table: unlock requirement,
 * level count, hit points, upgrade gold cost and upgrade time. Every scale, shadow and position
 * override returns 0, and upgrades cost no mana.
 */
using UnityEngine;

internal class BuildingHeavyTrap : BuildingTrap
{
    public BuildingHeavyTrap(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    /// <summary>
    /// Returns the row for the given level. The other lookups use BuildingLevel + 1 for upgrade
    /// figures and BuildingLevelNoneZero for hit points.
    /// </summary>
    public AutoGenerate.Data.HeavyTrapProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(level);
    }

    public override int UpgradeRequireMainLevel
    {
        get
        {
            return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }

    public override int LevelMax
    {
        // The highest level equals the number of rows in the list.
        get { return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.HeavyTrapPropertyList.Count; }
    }

    protected override int GetHpMax
    {
        get { return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints; }
    }

    public override int UpgradingCostGold
    {
        // Unlike the gold buildings above, upgrades here are priced in gold from the next level's
        // row.
        get { return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold; }
    }

    /// <summary>
    /// No size table is read, and each of these visual values is reported as 0.
    /// </summary>
    public override float ScaleX
    {
        get { return 0; }
    }

    public override float ScaleY
    {
        get { return 0; }
    }

    public override float ShadowScaleX
    {
        get { return 0; }
    }

    public override float ShadowScaleY
    {
        get { return 0; }
    }

    public override float ShadowPosX
    {
        get { return 0; }
    }

    public override float ShadowPosY
    {
        get { return 0; }
    }

    public override float ShadowPosZ
    {
        get { return 0; }
    }

    public override float PosX
    {
        get { return 0; }
    }

    public override float PosY
    {
        get { return 0; }
    }

    public override float PosZ
    {
        get { return 0; }
    }


    public override int UpgradingCostMana
    {
        get { return 0; }
    }

    public override int UpgradingTime
    {
        get
        {
            // Upgrade time comes from the next level's row.
            return CharacterDefineData.Instance.Manager.HeavyTrapPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }
}
