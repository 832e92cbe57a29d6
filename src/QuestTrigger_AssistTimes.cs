/*
 * Counts Assist quest messages, one per message whatever the body holds, and completes once the
 * count reaches the target.
 */
using System;

public class QuestTrigger_AssistTimes : QuestTrigger
{
	public QuestTrigger_AssistTimes(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum)
		: base(owner, id, triggerType, target, targetNum){}
	
	public override void Check()
	{
		if (isTriggered) return;
		if (CompleteNum >= _targetNum)
		{
			// Progress is clamped to the target before completion, for example target 3 and count
			// 4 give 3.
			CompleteNum = _targetNum;
			isTriggered = true;
			QuestManager.DebugLog("Assist times" + CompleteNum + ", targetNum " + _targetNum);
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
						CompleteNum++;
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
	}
	public override string AnalyzeQuestString(string str)
	{
		return LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str)
			.Replace("$TargetNum", _targetNum.ToString());
	}
	protected override void ReadData(System.IO.MemoryStream stream)
	{
		// Assigning through the property means a loaded non-zero count marks data as changed and
		// sends a GUI update.
		CompleteNum = RecordHelper.ReadInt(stream);
	}
	protected override void WriteData(System.IO.MemoryStream stream)
	{
		RecordHelper.WriteInt(stream, CompleteNum);
	}
	#endregion
}
