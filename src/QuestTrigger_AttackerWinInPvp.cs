/*
 * Counts PVPWin quest messages whose star value meets the star requirement parsed from the target.
 * A requirement of -1 counts every win. The trigger completes once the count reaches the target.
 */
using System;

public class QuestTrigger_AttackerWinInPvp : QuestTrigger
{
	/// <summary>
	/// 挑战多少星 -1:任意星级
	/// </summary>
	private int _attackStars;
	
	public QuestTrigger_AttackerWinInPvp(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum)
		: base(owner, id, triggerType, target, targetNum){}
	
	public override void Check()
	{
		if (isTriggered) return;
		if (CompleteNum >= _targetNum)
		{
			CompleteNum = _targetNum;
			isTriggered = true;
			QuestManager.DebugLog("pvp win with " + _attackStars + "num" + _targetNum);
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
				case MsgQuestDefine.PVPWin:
					{
						// The body is converted with Convert.ToInt32. For example, a requirement
						// of 2 counts a body of 3 but not a body of 1.
						if (_attackStars == -1 || _attackStars <= Convert.ToInt32(msg.msgBody))
						{
							CompleteNum++;
						}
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
		// The target must be an integer string, or int.Parse throws.
		_attackStars = int.Parse(_target);
	}
	public override string AnalyzeQuestString(string str)
	{
		string strKey;
		if (_attackStars == -1)
		{
			// A requirement of -1 selects the key with suffix 3. $Target is still replaced with
			// the star value, so a -1 requirement puts -1 there.
			strKey = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + 3);
		}
		else
		{
			strKey = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
		}

		strKey = strKey.Replace("$TargetNum", _targetNum.ToString());

		strKey = strKey.Replace("$Target", _attackStars.ToString());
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
