/*
 * Builds a quest from the common quest tables in the same way as the activity quest, but takes its
 * title from the first trigger. Completion only queues runId with QuestManager. Claiming pauses
 * player production, syncs local state, shows a loading animation and sends a claim request.
 * OnParseClaimResult resumes production on every reply and returns 0, -1 or the server's error
 * code, which the base OnClaimResult reads.
 */
using System;
using System.IO;
using AutoGenerate.Data;

public class CommonQuest : Quest
{
    protected CommonQuestDefine _questDefine;
    
    protected QuestReword _questReword;
    
    public CommonQuest(long runId, long questId)
    : base(runId, questId)
    {
    }
    
    protected override int Version { get { return 1; } }
    
    public override void Init()
    {
        if(questId < 0) {
            return;
        }
        
        // The table key is the quest id cast to Int32.
        _questDefine = CharacterDefineData.Instance.Manager.CommonQuestDefineData.GetPropertyByKeyName((Int32)questId);
		if(_questDefine == null) {
		    QuestManager.LogWarning("questId " + questId + " not found.");
			return;
		}
		
		_questReword = new QuestReword();
		_questReword.gold = _questDefine.BonusGold;
		_questReword.energy = _questDefine.BonusEnergy;
		_questReword.crystal = _questDefine.BonusCrystal;
		// Troop i pairs the soldier type at index i with the count at the same index.
		if(_questDefine.BonusSoldierTypes != null && _questDefine.BonusSoldierTypes.Length > 0) {
		    _questReword.troops = new QuestReword.TroopData[_questDefine.BonusSoldierTypes.Length];
			for(int i=0;i < _questReword.troops.Length;i++) {
			    _questReword.troops[i] = new QuestReword.TroopData();
			    _questReword.troops[i].type = _questDefine.BonusSoldierTypes[i];
			    _questReword.troops[i].num = _questDefine.BonusSoldierNums[i];
			}
		}
		
		if(_questDefine.Targets != null && _questDefine.Targets.Length > 0) {
		    _questTriggers = new QuestTrigger[_questDefine.Targets.Length];
			// Triggers are created and initialised in Targets order, and GetData and ResetByData
			// serialize them in that same order.
			for(int i=0;i<_questTriggers.Length;i++) {
			    CommonQuestTargetDefine target = CharacterDefineData.Instance.Manager.CommonQuestTargetDefineData.GetPropertyByKeyName(_questDefine.Targets[i]);
			    _questTriggers[i] = QuestTriggerFactory.CreateQuestTrigger(this, _questDefine.Targets[i], target.QuestTriggerType, target.Target, target.TargetNum);
			    _questTriggers[i].Init();
			    _questTriggers[i].TitleId = "-1";
			}
		}
		// The title comes from the first trigger, so a define without targets gets an empty
		// trigger list and keeps its current title.
		if(_questTriggers == null) {
		    _questTriggers = new QuestTrigger[0];
		}
		if(_questTriggers.Length > 0) {
		    _title = _questTriggers[0].Title;
		}
		_description = LeLocalization.Dynamic.Get(_questDefine.DescriptionId);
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
    public override void NotifyServerComplete()
    {
        // Nothing is sent here; QuestManager receives runId in its list of completed common
        // quests.
        QuestManager.Instance.AddCompleteCommonQuest(runId);
    }
    public override void NotifyServerClaimed()
    {
        // A claim is ignored while another request still awaits its reply, so production is not
        // paused twice.
        if(MsgTools.Instance.IsWait()) {
            return;
        }
        
        // This pause lasts until OnParseClaimResult runs, which lifts it before any of its checks,
        // so null and mismatched replies also resume production.
        Level.Instance.PlayerRole.ProducePause(true);
        
        Message.CgClaimQuest msg =
			new Message.CgClaimQuest(MapDataCollection.PlayerId, (int)runId);
		
		// Map data is refreshed, changesets are flushed and common quest data is synced before the
		// request goes out.
		RecordManager.Instance().CurrentMapData.RefeshAll();
		MapChangesetCollection.Instance().Flush2();
		QuestManager.Instance.SyncCommonQuestData();
		
		LoadManager.Instance.PlayLoadingAnim();
		
		MsgTools.Instance.SendMsgAndWaitResponse(msg, OnClaimResult, 605, OnParseClaimResult);
		
    }
    
    
    protected override int OnParseClaimResult(Message.IInGameMessage msg)
	{
            Level.Instance.PlayerRole.ProducePause(false);
	    if(msg == null) {
			return -1;
		}
		
		Message.GcClaimQuestResult result = msg as Message.GcClaimQuestResult;
		// The reply's QuestId must equal this quest's runId; otherwise the result is -1.
		if(result == null || result.QuestId != runId) {
			return -1;
		}
		
		QuestManager.DebugLog("OnParseClaimResult quest " + runId + ", result.Succ " + result.Succ + ", result.ErrorCode " + result.ErrorCode);
		
		if(result.Succ) {
			return 0;
		}
		
		// A failure returns the server's ErrorCode instead of -1, so OnClaimResult receives the
		// actual code.
		return result.ErrorCode;
	}
    
    /// <summary>
    /// Nothing quest-specific is stored, so the saved data is only the version and the triggers.
    /// </summary>
    protected override void ReadData(MemoryStream stream)
	{ 
           
	}

	protected override void WriteData(MemoryStream stream)
	{
		
	}
    
}
