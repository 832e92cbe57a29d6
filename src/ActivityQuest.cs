/*
 * Builds a quest from the activity quest tables and reports it to the server. Init looks the
 * define up by questId, copies its bonus gold, energy, crystal and soldier pairs into a
 * QuestReword, creates one trigger per target id, and then registers those triggers for messages.
 * On completion, the full serialized quest from GetData goes to the server. Claiming first flushes
 * local map and quest state and then sends a claim request. OnParseClaimResult turns the reply
 * into 0 or -1 for the base OnClaimResult.
 */
using System;
using System.IO;
using AutoGenerate.Data;

public class ActivityQuest : Quest
{
    protected ActivityQuestDefine _questDefine;
    
    protected QuestReword _questReword;
    
    protected int _startTimeSec;
    protected int _endTimeSec;
    
    /// <summary>
    /// Both times are stored, but only the end time is exposed, through GetEndTimeSec; Init does
    /// not read either one.
    /// </summary>
    public ActivityQuest(long runId, long questId, int startTimeSec, int endTimeSec)
    : base(runId, questId)
    {
        _startTimeSec = startTimeSec;
        _endTimeSec = endTimeSec;
    }
    
    /// <summary>
    /// GetData writes this value and ResetByData compares it, so changing it makes earlier saved
    /// data be skipped with a warning.
    /// </summary>
    protected override int Version { get { return 1; } }
    
    public override void Init()
    {
        // A negative id leaves _questDefine and _questTriggers null, so IsValid is false and
        // sortType is -1.
        if(questId < 0) {
            return;
        }
        
        _questDefine = CharacterDefineData.Instance.Manager.ActivityQuestDefineData.GetPropertyByKeyName(questId);
		if(_questDefine == null) {
		    QuestManager.LogWarning("questId " + questId + " not found.");
			return;
		}
		
		_questReword = new QuestReword();
		_questReword.gold = _questDefine.BonusGold;
		_questReword.energy = _questDefine.BonusEnergy;
		_questReword.crystal = _questDefine.BonusCrystal;
		// The reward pairs BonusSoldierTypes[i] with BonusSoldierNums[i]: types {3,5} with nums
		// {10,2} give troops (3,10) and (5,2).
		if(_questDefine.BonusSoldierTypes != null && _questDefine.BonusSoldierTypes.Length > 0) {
		    _questReword.troops = new QuestReword.TroopData[_questDefine.BonusSoldierTypes.Length];
			for(int i=0;i < _questReword.troops.Length;i++) {
			    _questReword.troops[i] = new QuestReword.TroopData();
			    _questReword.troops[i].type = _questDefine.BonusSoldierTypes[i];
			    _questReword.troops[i].num = _questDefine.BonusSoldierNums[i];
			}
		}
		
		if(_questDefine.Targets != null && _questDefine.Targets.Length > 0) {
		    // Trigger i is built from the target define of Targets[i], so trigger order follows
		    // the table order, and the save data depends on that order.
		    _questTriggers = new QuestTrigger[_questDefine.Targets.Length];
			for(int i=0;i<_questTriggers.Length;i++) {
			    ActivityQuestTargetDefine target = CharacterDefineData.Instance.Manager.ActivityQuestTargetDefineData.GetPropertyByKeyName(_questDefine.Targets[i]);
			    _questTriggers[i] = QuestTriggerFactory.CreateQuestTrigger(this, _questDefine.Targets[i], target.QuestTriggerType, target.Target, target.TargetNum);
			    _questTriggers[i].Init();
			    _questTriggers[i].TitleId = "-1";//活动任务title由数据给
			}
		}
		else {
		    // An empty array rather than null lets the base loops in RegisterMsg, GetData and
		    // ResetDataChanged run without null checks.
		    _questTriggers = new QuestTrigger[0];
		}
		
		// Title and description both come from localized define ids, not from a trigger title.
		_title = LeLocalization.Dynamic.Get(_questDefine.TitleId);
		_description = LeLocalization.Dynamic.Get(_questDefine.DescriptionId);		
        // Runs only after every trigger exists, since RegisterMsg walks _questTriggers. A quest
        // with no targets has an empty array here.
        RegisterMsg();
    }
    
    public override bool IsValid()
    {
        return _questDefine == null? false : true;
    }
    
    public override int sortType {
        get {
            if(_questDefine == null) {
	            return -1;
		    }
		  
            return (int)_questDefine.QuestSortType;
        }
    }
    
    public override QuestReword questReword {
        get {
            return _questReword;
        }   
    }
    
    /**
	 任务完成通知服务器
	 */
	public override void NotifyServerComplete()
	{
	    
		Message.ActivityQuestMacro macro = new Message.ActivityQuestMacro(
			runId, questId, true,
			GetData(), 0, 0);
		
		Message.CgUpdateActivityQuest msg = new Message.CgUpdateActivityQuest(MapDataCollection.PlayerId, macro);
		
		NetMessageCenter.Instance.SendMessageImmediately(msg);
	}
	
	/**
	  领取奖励
	 */
	public override void NotifyServerClaimed()
	{
		// A claim is dropped while another request still awaits its reply.
		if(MsgTools.Instance.IsWait()) {
			return;
		}
		
		Message.CgClaimActivityQuest msg =
			new Message.CgClaimActivityQuest(MapDataCollection.PlayerId, runId);
		
		RecordManager.Instance().CurrentMapData.RefeshAll();
		
		MapChangesetCollection.Instance().Flush2();
		
		QuestManager.Instance.SyncActivityQuestData();
		
		// OnClaimResult sets hasClaimed only when OnParseClaimResult returns 0.
		MsgTools.Instance.SendMsgAndWaitResponse(msg, OnClaimResult, 655, OnParseClaimResult);
	}
	
	/**
	 解释领取结果
	 */
	protected override int OnParseClaimResult(Message.IInGameMessage msg)
	{
	    if(msg == null) {
			return -1;
		}
		
		Message.GcClaimActivityQuestResult result = msg as Message.GcClaimActivityQuestResult;
		// A reply for another quest instance is rejected by comparing InstId with runId.
		if(result == null || result.InstId != runId) {
			return -1;
		}
		
		QuestManager.DebugLog("OnParseClaimResult quest " + runId + ", result.Succ " + result.Succ + ", result.ErrorCode " + result.ErrorCode);
		
		if(result.Succ) {
			return 0;
		}
		
		// Every failure becomes -1; the server ErrorCode is only logged.
		return -1;
	}
	
	/// <summary>
	/// No extra fields are kept, so the saved stream holds only the version and the trigger data.
	/// </summary>
	protected override void ReadData(MemoryStream stream)
	{ 
		// do nothing
	}
	
	protected override void WriteData(MemoryStream stream)
	{
		// do nothing
	}
	
	public long GetEndTimeSec() {
	    return _endTimeSec;
	}
}
