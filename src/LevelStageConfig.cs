/*
 * Static settings for the next battle stage. The Pvp setter keeps bCanGetExp equal to the PvP
 * flag. InitFromTable copies the two PVP search costs from the role property keyed 1.
 */
using System;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate;

internal class LevelStageConfig
{
	private static bool _pvp = false;
    public static string AttackMapName = String.Empty;
    public static bool bCanGetExp = false;

    public static bool Pvp
    {
        get { return _pvp; }
        set
        {
            _pvp = value;
            // If bCanGetExp is set directly, it can differ from Pvp until Pvp is set again.
            bCanGetExp = _pvp;
        }
    }
    public static int AttackMapID = 0;   
    public static int StageLevelEventID = 0;
    public static int PVPSearchCostInitial = 0;
    public static int PVPSearchCostDelta = 0;
        
    /// <summary>
    /// Both cost fields stay 0 until this runs.
    /// </summary>
    public static void InitFromTable()
    {                
        RoleProperty property = CharacterDefineData.Instance.Manager.RolePropertyData.GetPropertyByKeyName(1);
        
        PVPSearchCostInitial = property.PVPSearchCostInitial;
        PVPSearchCostDelta = property.PVPSearchCostDelta;
    }

}
