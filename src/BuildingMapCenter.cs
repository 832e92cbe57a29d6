/*
 * Supplies the level-dependent numbers for the map-center building by looking them up in two
 * tables under CharacterDefineData.Instance.Manager. MapCenterPropertyData gives upgrade
 * requirements, gold cost, upgrade time, hit points and experience. MapCenterSizePropertyData
 * gives model scale, shadow and position offsets. Nothing is cached; each getter does a fresh
 * lookup keyed by a level cast to short.
 */
using UnityEngine;
using AutoGenerate.Type;
using AutoGenerate.Data;

class BuildingMapCenter : BuildingBase
{

    public BuildingMapCenter(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    //=================== level ===================//
    public override int UpgradeRequireMainLevel
    {
        // Keyed on the level being upgraded to, so a building at BuildingLevel 3 reads the row
        // with key 4.
        get { return CharacterDefineData.Instance.Manager.MapCenterPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).MainBuildingLv; }
    }

    public override int LevelMax
    {
        // The maximum level is the number of rows in the table, so adding a row raises the cap by
        // one.
        get { return CharacterDefineData.Instance.Manager.MapCenterPropertyData.MapCenterPropertyList.Count; }
    }

    //=================== model data ===================//
    protected override int GetHpMax
    {
        // Hit points use the current level through BuildingLevelNoneZero, not BuildingLevel + 1 as
        // the upgrade getters do.
        get { return CharacterDefineData.Instance.Manager.MapCenterPropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Hitpoints; }
    }

    //=================== upgrading ===================//
    public override int UpgradingCostGold
    {
        get { return CharacterDefineData.Instance.Manager.MapCenterPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingCostGold; }

    }
    public override int UpgradingCostMana
    {
        // Upgrading this building never costs mana; only the gold cost comes from the table.
        get { return 0; }

    }
    public override int UpgradingTime
    {

        get { return CharacterDefineData.Instance.Manager.MapCenterPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingTime; }
    }

    /// <summary>
    /// Returns the raw table row for whatever level the caller passes, with no range check here.
    /// </summary>
    public MapCenterProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.MapCenterPropertyData.GetPropertyByKeyName((short)level);
    }

    public override int EXP
    {
        get
        {
            return CharacterDefineData.Instance.Manager.MapCenterPropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Exp;
        }
    }

    /// <summary>
    /// Size rows come from a separate table from the property rows, keyed by level in the same way.
    /// </summary>
    public MapCenterSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.MapCenterSizePropertyData.GetPropertyByKeyName((short)level);
    }

    /// <summary>
    /// Every visual getter below reads the size row for BuildingLevelNoneZero, so scale, shadow and
    /// position all change together when the level changes.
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
