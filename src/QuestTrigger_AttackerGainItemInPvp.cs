/*
 * Counts GainItemInPvp quest messages, one per message, and completes once the count reaches the
 * target. The target string is not used.
 */
using System;

public class QuestTrigger_AttackerGainItemInPvp : QuestTrigger
{
	public QuestTrigger_AttackerGainItemInPvp(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum)
		: base(owner, id, triggerType, target, targetNum){}
	
	public override void Check()
	{
		if (isTriggered) return;
		if (CompleteNum >= _targetNum)
		{
			// Clamps progress to the target before setting the triggered flag.
			CompleteNum = _targetNum;
			isTriggered = true;
			QuestManager.DebugLog("item in pvpnum" + _targetNum);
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
				case MsgQuestDefine.GainItemInPvp:
					{
						CompleteNum++;
					}
					break;
			}
		}
	}

	public override void Goto()
	{
		if (isTriggered) return;
		QuestGotoHelp.GotoAttackView();
	}
	
	protected override int Version { get {	return 1;	} }

	#region read write
	protected override void ParseTarget ()
	{
		
	}
	public override string AnalyzeQuestString(string str)
	{
		// The key is the upper-cased trigger type plus the given suffix, with only $TargetNum
		// substituted.
		string strTranslate  = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
		return strTranslate.Replace("$TargetNum", _targetNum.ToString());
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
