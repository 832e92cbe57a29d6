/*
 * Looks up a shrine building's level data from ShrinePropertyData: upgrade requirement, mana cost,
 * time, hit points, experience, hero capacity and heal rate. Its model scale and offsets come from
 * ShrineSizePropertyData. A sub-state machine with one state, Common, is kept by GotoSubState,
 * which records the state and resets _subStateTimer; SubUpdate advances that timer by frame time.
 * HeroDetailForm is a plain holder of a level and hit points.
 */
using UnityEngine;
using AutoGenerate.Type;
using AutoGenerate.Data;
using Message;

/// <summary>
/// Plain data holder; level starts at 0 and hp at the float default.
/// </summary>
class HeroDetailForm
{
    public int level = 0;

    public float hp;
    

}

class BuildingShrine : BuildingBase
{
    /// <summary>
    /// Seconds spent in the current sub-state; reset to zero by GotoSubState.
    /// </summary>
    float _subStateTimer = 0.0f;

    protected BuildingShrineSubState substate = BuildingShrineSubState.Common;

    /// <summary>
    /// Only one sub-state exists, so GotoSubState's switch has nothing to do beyond recording it.
    /// </summary>
    protected enum BuildingShrineSubState
    {
        Common
    }

    public BuildingShrine(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
       
    }


    //=================== level ===================//
    public override int UpgradeRequireMainLevel
    {
        // Keyed on the next level, so BuildingLevel 2 reads the row with key 3.
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).MainBuildingLv; }

    }

    public override int LevelMax
    {
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.ShrinePropertyList.Count; }
    }

    //=================== model data ===================//
    protected override int GetHpMax
    {
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Hitpoints; }
    }
    //=================== upgrading ===================//
    public override int UpgradingCostGold
    {
        // Upgrading never costs gold; the mana cost comes from the table.
        get { return 0; }

    }
    public override int UpgradingCostMana
    {
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingCostMana; }

    }
    public override int UpgradingTime
    {
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingTime; }
    }

    /// <summary>
    /// Unlike the other current-level getters, HeroCapacity and HealPerSecond use BuildingLevel
    /// directly, so at level 0 they look up key 0.
    /// </summary>
    public int HeroCapacity
    {
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)BuildingLevel).HeroCapacity; }
    }

    public int HealPerSecond
    {
        get { return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)BuildingLevel).HealPerSecond; }
    }

    public override int EXP
    {
        get 
        { 
            return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Exp; 
        }
    }

    /// <summary>
    /// A plain settable count; nothing here checks it against HeroCapacity.
    /// </summary>
    public int CurrentHeroCount { get; set; }

    public ShrineProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ShrinePropertyData.GetPropertyByKeyName((short)level);
    }
    
     /// <summary>
     /// Size rows come from their own table, keyed by level like the property rows.
     /// </summary>
     public ShrineSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.ShrineSizePropertyData.GetPropertyByKeyName((short)level);
    }
    
    /// <summary>
    /// Visual getters all read the size row for BuildingLevelNoneZero.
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

    protected void GotoSubState(BuildingShrineSubState sub)
    {
        switch (sub)
        {
			case BuildingShrineSubState.Common:
                break;
        }
        substate = sub;
        _subStateTimer = 0.0f;
    }

    /// <summary>
    /// Does not call base.SubUpdate, unlike the research and resource buildings, so only the
    /// sub-state timer advances here.
    /// </summary>
    protected override void SubUpdate()
    {
        float dt = Time.deltaTime;

        _subStateTimer += dt;

    }

    /// <summary>
    /// Returns true in every case, matching the single sub-state.
    /// </summary>
    public bool isCommonState()
    {
        return true;
    }

    /// <summary>
    /// Only forwards to the base upgrade.
    /// </summary>
    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);
    }

    public override BuildingRecord CreateBuildingRecord()
    {
        return new RecordBuildingShrine();
    }
}
