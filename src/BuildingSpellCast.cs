/*
 * Supplies per-level data for the spell-cast building from two tables under
 * CharacterDefineData.Instance.Manager. SpellCastPropertyData gives upgrade requirements, gold
 * cost, time, hit points and experience. SpellCastSizePropertyData gives scale, shadow and
 * position values. Each getter performs a fresh lookup with the level cast to short.
 */
using UnityEngine;
using AutoGenerate.Type;
using AutoGenerate.Data;

class BuildingSpellCast : BuildingBase
{

    public BuildingSpellCast(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
    }

    //=================== level ===================//
    public override int UpgradeRequireMainLevel
    {
        // Next-level row: at BuildingLevel 0 this reads the row with key 1.
        get { return CharacterDefineData.Instance.Manager.SpellCastPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).MainBuildingLv; }
    }

    public override int LevelMax
    {
        // The level cap equals the table's row count.
        get { return CharacterDefineData.Instance.Manager.SpellCastPropertyData.SpellCastPropertyList.Count; }
    }

    //=================== model data ===================//
    protected override int GetHpMax
    {
        // Uses the current level through BuildingLevelNoneZero, not the next level.
        get { return CharacterDefineData.Instance.Manager.SpellCastPropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Hitpoints; }
    }

    //=================== upgrading ===================//
    public override int UpgradingCostGold
    {
        get { return CharacterDefineData.Instance.Manager.SpellCastPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingCostGold; }        
    }
    public override int UpgradingCostMana
    {
        // Upgrading never costs mana; only gold comes from the table.
        get { return 0;  }        
    }
    public override int UpgradingTime
    {
        get { return CharacterDefineData.Instance.Manager.SpellCastPropertyData.GetPropertyByKeyName((short)(this.BuildingLevel + 1)).UpgradingTime; }        
    }

    /// <summary>
    /// No range check here; the cast to short wraps levels above 32767.
    /// </summary>
    public SpellCastProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.SpellCastPropertyData.GetPropertyByKeyName((short)level);
    }

    public override int EXP
    {
        get
        {
			return CharacterDefineData.Instance.Manager.SpellCastPropertyData.GetPropertyByKeyName((short)BuildingLevelNoneZero).Exp;
        }
    }

	public SpellCastSizeProperty GetSizePropertyData(int level)
	{
        return CharacterDefineData.Instance.Manager.SpellCastSizePropertyData.GetPropertyByKeyName((short)level);
	}
	
	/// <summary>
	/// Every visual getter below reads the same size row, for BuildingLevelNoneZero, so they change
	/// together with the level.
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
