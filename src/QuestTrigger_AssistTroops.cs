/*
 * Adds up the soldier counts carried by Assist messages and completes when the total reaches the
 * target. Each message body is a dictionary from troop type to count. Either all types are counted
 * or only the one named by the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestTrigger_AssistTroops : QuestTrigger
{
	protected int _soldierType;
	
	public QuestTrigger_AssistTroops(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum)
		: base(owner, id, triggerType, target, targetNum){}
	
	public override void Check()
	{
		if (isTriggered) return;
		if (CompleteNum >= _targetNum)
		{
			CompleteNum = _targetNum;
			isTriggered = true;
			QuestManager.DebugLog("Assist " + (AutoGenerate.Type.TroopName)_soldierType + ", targetNum " + _targetNum);
		}
	}
	
	protected override void OnUIMsg(MsgBase note)
	{
		if (this == null || isTriggered) return;
		var msg = note as MsgQuest;
		if (msg != null)
		{
			switch (msg.msgType)
			{
				case MsgQuestDefine.Assist:
					{
						// The cast throws if an Assist body is not a Dictionary<int,int>.
						var soldierDic = (Dictionary<int, int>)msg.msgBody;
						foreach (int type in soldierDic.Keys)
						{
							int num = soldierDic[type];
							
							// A type of 0 or below counts every entry. For example, {1:5, 2:3}
							// adds 3 when _soldierType is 2 and adds 8 when it is 0.
							if (_soldierType <= 0 || type == _soldierType)
							{
								CompleteNum += num;
							}
						}
					}
					break;
			}
		}
	}

	public override void Goto()
	{
		if (isTriggered) return;
		QuestGotoHelp.GotoMessageView(1);
	}
	
	protected override int Version { get {	return 1;	} }

	#region read write
	protected override void ParseTarget ()
	{
		// The target must name a TroopName member or hold a numeric string, or Enum.Parse throws.
		_soldierType = (int)Enum.Parse(typeof(AutoGenerate.Type.TroopName), _target);
	}
	public override string AnalyzeQuestString(string str)
	{
		string strKey = _triggerType.ToString().ToUpper() + str;
		// With no specific troop the key gets the suffix 3, and $Target is replaced only when a
		// troop type is set.
		if (_soldierType <= 0) strKey += 3;
		strKey = LeLocalization.Dynamic.Get(strKey);
		strKey = strKey.Replace("$TargetNum", _targetNum.ToString());
		if (_soldierType > 0)
			strKey = strKey.Replace("$Target", Localization.instance.Get("TROOP_DETAIL_TROOPNAME_" + ((AutoGenerate.Type.TroopName)_soldierType).ToString().ToUpper()));
		return strKey;
	}
	protected override void ReadData(System.IO.MemoryStream stream)
	{
		CompleteNum = RecordHelper.ReadInt(stream);
	}
	protected override void WriteData(System.IO.MemoryStream stream)
	{
		RecordHelper.WriteInt(stream, CompleteNum);
	}
	#endregion
}
