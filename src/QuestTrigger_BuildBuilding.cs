/*
 * Rather than counting events, Check recounts the player's created buildings of the target type at
 * or above the required level on each call. It stores the count, clamped to the target, as
 * progress. No extra data is serialised, because the count can be rebuilt from the building list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using AutoGenerate.Type;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 建筑类型+等级要求（+数量要求）
/// </summary>
public class QuestTrigger_BuildBuilding : QuestTrigger
{
	//建筑类型+等级要求（+数量要求）
	/// <summary>
	/// 建筑类型
	/// </summary>
	protected int _buildingType;
	/// <summary>
	/// 等级要求
	/// </summary>
	protected int _buildingLv;
	
	public QuestTrigger_BuildBuilding(Quest owner, int id, QuestTriggerType triggerType, string target, int targetNum)
		: base(owner, id, triggerType, target, targetNum){}
	
	public override void Check()
	{
		if (_buildingType < 0 || isTriggered) return;
		int compNum = 0;
		List<BuildingBase> _rolebuilidngs = Level.Instance.PlayerRole.BuildingList;
		if (_rolebuilidngs == null)
		{
			return;
		}
		// A missing or non-positive level is treated as 1. For example, a level of -1 counts any
		// created building of level 1 or higher.
		int reqLv = _buildingLv > 0 ? _buildingLv : 1;
		foreach (BuildingBase building in _rolebuilidngs)
		{
			if (building.IsCreated() && building.BuildingType == _buildingType &&building.BuildingLevel >= reqLv)
			{
				compNum ++;
			}
		}
		// For example, target 3 with 5 matching buildings gives CompleteNum 3 and sets triggered,
		// while 2 buildings give CompleteNum 2 and no trigger.
		CompleteNum = compNum <= _targetNum ? compNum : _targetNum;
		if (compNum >= _targetNum)
		{
			isTriggered = true;
			QuestManager.DebugLog("BuildBuilding reached target " + (BuildingType)_buildingType + ", lv " + _buildingLv  + ", num " + compNum + ", targetNum " + _targetNum);
		}
	}

	public override void Goto()
	{
		if (isTriggered) return;
		QuestGotoHelp.GotoBuildingBuilding((BuildingType)_buildingType, _buildingLv);
	}

	protected override int			Version { get {	return 1;	} }
	
	protected override void ParseTarget ()
	{
		// Splits on '[', ',' and ']'. For example, "X,3" gives type X and level 3, while a bare
		// "X" leaves the level at -1.
		string[] nums = Regex.Split(_target, @"[\[,\]]");
		QuestManager.DebugLog("parse target:");
		_buildingType = -1;
		if (nums.Length >= 1)
		{
			_buildingType = (int)Enum.Parse(typeof(BuildingType), nums[0]);
		}
		_buildingLv = -1;
		if (nums.Length >= 2)
		{
			_buildingLv = int.Parse(nums[1]);
		}
	}
	
	public override string AnalyzeQuestString(string str)
	{
		string strKey;
		// The suffix is chosen by priority: a target count of 1 gives 4, then a missing type gives
		// 3, then a missing level gives 2, and otherwise there is no suffix. $Lv is always
		// replaced, even when the level is -1.
		if (_targetNum == 1)
		{
			strKey = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + 4);
		}
		else if (_buildingType == -1)
		{
			strKey = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + 3);
		}
		else if (_buildingLv == -1)
		{
			strKey = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + 2);
		}
		else
		{
			strKey = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
		}
		strKey = strKey.Replace("$TargetNum", _targetNum.ToString());
		if (_buildingType > 0)
			strKey = strKey.Replace("$Target", Localization.instance.Get(((BuildingType)_buildingType).ToString().ToUpper() + "_NAME"));
		strKey = strKey.Replace("$Lv", _buildingLv.ToString());
		return strKey;
	}
	
	#region read write
	
	/// <summary>
	/// Read and write are empty because progress is recomputed by Check and does not need to be
	/// stored.
	/// </summary>
	protected override void ReadData(MemoryStream stream)
	{
	}

	protected override void WriteData(MemoryStream stream)
	{
	}
	
	#endregion
}
