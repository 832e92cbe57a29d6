/*
 * Holds the reward record and the abstract quest base that the concrete quests fill in through
 * Init. Run polls every trigger, posts GUI messages when a target or the whole mission completes,
 * and calls NotifyServerComplete once. CanClaim collects capacity problems into a flag mask.
 * ClaimQuest hands off to the subclass request, whose parsed reply reaches OnClaimResult. GetData
 * and ResetByData serialize the header, the version, the subclass data and each trigger in array
 * order.
 */
using System;
using System.IO;
using AutoGenerate.Data;

/// <summary>
/// Reward amounts copied from a define; troops is null when the define has no soldier reward.
/// </summary>
public class QuestReword
{//領取任務獎勵
    public int gold;
    public int energy;
    public int crystal;
    
    public struct TroopData {
        public int type;
        public int num;
    }
    public TroopData[] troops;
}

public abstract class Quest
{
    
    public readonly long runId;// 唯一ID
    public readonly long questId;// 种类ID
    
    /// <summary>
    /// Init fills this: null before Init or when the define is missing, and empty when there are no
    /// targets. Most members loop over it without checking for null.
    /// </summary>
    protected QuestTrigger[] _questTriggers;  // 任务中的触发器
    
    /// <summary>
    /// IsDataChanged combines this flag with every trigger's own flag.
    /// </summary>
    protected bool _dataChanged;
    
    protected string _title;
    protected string _description;
    
    /// <summary>
    /// Values are distinct bits, so reasons combine: a full gold store plus full housing gives 0x5.
    /// </summary>
    [Flags]
    public enum ClaimErrorReason{
        ERROR_GOLD_FULL = 0x00000001,
        ERROR_MANA_FULL = 0x00000002,
        ERROR_SOLDIER_FULL = 0x00000004,
    }
    
    /// <summary>
    /// Rebuilt on each CanClaim call and read through IsCanNotClaimReason.
    /// </summary>
    private ClaimErrorReason _claimErrorReasonMask;
    
    /// <summary>
    /// Written right after the quest header and checked on read before any subclass or trigger data
    /// is parsed.
    /// </summary>
    protected abstract int Version { get; }
        
    public abstract void Init();
    public abstract bool IsValid();
    
    public abstract int sortType { get; }
    
    public abstract QuestReword questReword {
        get;
    }
    
    /**
	 任务完成通知服务器
	 */
	public abstract void NotifyServerComplete();
	
	/**
	  领取奖励
	 */
	public abstract void NotifyServerClaimed();
	
	/**
	  读取数据
	 */
	protected abstract void ReadData(MemoryStream stream);
	
	/**
	 写出数据
	 */
	protected abstract void WriteData(MemoryStream stream);
	
	/**
	 解释领取结果
	 */
	protected abstract int OnParseClaimResult(Message.IInGameMessage msg);
	
    public bool missionComplete {get; set;}
    
    public bool hasClaimed {get; set;}
    
    public Quest(long runId, long questId)
    {
        this.runId = runId;
        this.questId = questId;
        DebugLog.Log("Create new Quest runId " + runId + ", questId " + questId);
    }
    
    public string questTitle {
        get {
            return _title;
        }
    }
    
    public string questDescription {
        get  {
            return _description;
        }
    }
   
    private void SetClaimResultFlag(ClaimErrorReason flag)
    {
	 _claimErrorReasonMask |= flag;
    }
    
    /// <summary>
    /// True when any bit of flag is set: with mask 0x5, GOLD gives true and MANA gives false.
    /// </summary>
    public bool IsCanNotClaimReason(ClaimErrorReason flag)
    {
        return (_claimErrorReasonMask & flag) > 0;
    }
    /**
     是否可以领取, 一些可能的限制检查, 如:空间不足, 主角忙
    */
    public virtual bool CanClaim()
    { 
	// The mask is cleared first so that reasons from an earlier call do not linger; an unfinished
	// quest or a missing reward returns false with the mask at 0.
	_claimErrorReasonMask = 0;
        if(!missionComplete || questReword == null) {
	    return false;
	}
	
	// Only positive rewards are checked, and each check sets its flag without returning, so the
	// mask can hold several reasons at once.
	if(questReword.gold > 0 && Level.Instance.PlayerRole.ResourceManager.CanAddGold() < questReword.gold) {
	    SetClaimResultFlag(ClaimErrorReason.ERROR_GOLD_FULL);
	}
	
	if(questReword.energy > 0 && Level.Instance.PlayerRole.ResourceManager.CanAddMana() < questReword.energy) {
	    SetClaimResultFlag(ClaimErrorReason.ERROR_MANA_FULL);
	}
	  
	// Needed space sums HousingSpace for each unit of each troop with type > 0: (space 5, num 3)
	// and (space 1, num 10) need 25; num <= 0 adds nothing.
	if(questReword.troops != null && questReword.troops.Length > 0) {
		int needHouseSpace = 0;
		for(int i=0;i < questReword.troops.Length;i++) {
		    if(questReword.troops[i].type > 0) {
			int houseSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)questReword.troops[i].type).HousingSpace;			
			for(int j=0;j < questReword.troops[i].num;j++) {
			    needHouseSpace += houseSpace;
			}
		    }
		}
		if(Level.Instance.PlayerRole.CampManager.GetLeftHouseSpace() < needHouseSpace) {
		    SetClaimResultFlag(ClaimErrorReason.ERROR_SOLDIER_FULL);
		}
	    }
	    
	    return _claimErrorReasonMask == 0;
    }
    
    public void RegisterMsg()
    {
        // Call only after Init has created _questTriggers.
        foreach(QuestTrigger trigger in _questTriggers) {
	        trigger.RegisterMsg();
	    }
    }
    
    public void ResetByData(byte[] data)
    {
        // Empty or null data leaves both the state and the change flags untouched.
        if(data == null || data.Length == 0) {
            return;
        }
    
        using(MemoryStream stream = new MemoryStream(data)) {
            int begin = QuestManager.BeginReadQuest(stream);
            // Subclass data and triggers are read only when BeginReadQuest returns a positive
            // value and the version matches; EndReadQuest runs in every case.
            if(begin > 0) {
		        int version = RecordHelper.ReadInt(stream);
		        if(version == Version) {
		            ReadData(stream);
		            foreach(QuestTrigger trigger in _questTriggers) {
				        trigger.ReadTrigger(stream);
				    }
		        }
		        else {
		            UnityEngine.Debug.LogWarning("quest data update version.");
		        }
            }
            QuestManager.EndReadQuest(stream);
        }
        
        // Loaded state is marked unchanged, so IsDataChanged reports only later edits.
        ResetDataChanged();
    }
    
    public bool IsDataChanged()
    {
        bool change = _dataChanged;
        if(!change && _questTriggers != null) {
	    
	   
            foreach(QuestTrigger trigger in _questTriggers) {
	            if(trigger.dataChanged) {
		            change = true;
		            break;
		        }
	        }
	    }
        
		return change;
    }
    
    public void ResetDataChanged()
    {
        _dataChanged = false;
        foreach(QuestTrigger trigger in _questTriggers) {
	        trigger.dataChanged = false;
	     }
    }
    
    public byte[] GetData()
    {
	 byte[] data;
     // The field order must match ResetByData: header, version, subclass data, triggers in array
     // order, then the end marker.
     using(MemoryStream stream = new MemoryStream()) {
         QuestManager.BeginWriteQuest(stream);
         RecordHelper.WriteInt(stream, this.Version);
         WriteData(stream);
         foreach(QuestTrigger trigger in _questTriggers) {
             trigger.WriteTrigger(stream);
         }
         QuestManager.EndWriteQuest(stream);
         data = stream.ToArray();
     }
     return data;
    }
    
    public void Run()
    {
	    if(Level.Instance.PlayerRole == null) {
	        //服务器开始计时比客户端early，导致玩家登陆时可能为null，
	        //需等待updaterealtimeanswer后开始后面的流程
	        return;
	    }
	    
        // Once missionComplete is set, later calls do nothing, so NotifyServerComplete fires once
        // unless the flag is reset.
        if(_questTriggers != null && !missionComplete) {
            bool complete = true;
            // Every trigger is checked even after one fails, and TargetComplete is sent for each
            // trigger that turned true in this pass.
            foreach(QuestTrigger trigger in _questTriggers) {
                bool before = trigger.isTriggered;
                trigger.Check();
                if(!trigger.isTriggered) {
                    complete = false;
                }
                else if(!before){
                    MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.TargetComplete, this));
                }
            }
            if(complete) {
                missionComplete = true;
                NotifyServerComplete();
		MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.MissionComplete, this));
		
            }
        }
    }
    
    //领取任务
    public void ClaimQuest()
    {
        // An unfinished or already claimed quest sends nothing.
        if(!missionComplete || hasClaimed) {
	        return;
	    }
	    
	    QuestManager.DebugLog("ClaimQuest " + runId);
	    
	    NotifyServerClaimed();
    }
    
    protected void OnClaimResult(int r)
    {
        // Any nonzero result leaves hasClaimed false, so ClaimQuest can run again.
        if(0 == r) {
            QuestManager.DebugLog("OnClaimResult succ.");
	        hasClaimed = true;
	        MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.Claimed, this));
	    }
    }
    
    public QuestTrigger[] GetQuestTriggers()
    {
        return _questTriggers;
    }
    
    /// <summary>
    /// Returns the first trigger with this id, or null.
    /// </summary>
    public QuestTrigger GetQuestTrigger(int id) {
        foreach(QuestTrigger trigger in _questTriggers) {
	        if(trigger.id == id) {
		    return trigger;
		}
	    }
	    
	    return null;
    }
    
    public void GotoTrigger(int id) {
        foreach(QuestTrigger trigger in _questTriggers) {
	        if(trigger.id == id) {
		    trigger.Goto();
		    break;
		}
	    }
    }
    
    /// <summary>
    /// With several triggers, each counts as one step; a single trigger reports its CompleteNum.
    /// Three triggers with two fired give 2 of 3; one trigger at CompleteNum 4 with TargetNum 10
    /// gives 4 of 10.
    /// </summary>
    public int QuestCompleteStep {
        get {
            if(missionComplete) {
                return QuestTotalStep;
            }
            
            // 处理目标序列
            if(_questTriggers.Length > 1) {
                int complteStep = 0;
                foreach(QuestTrigger trigger in _questTriggers) {
                    if(trigger.isTriggered) {
                        complteStep++;
                    }
                }
                
                return complteStep;
            }
            
            // 处理目标
            int step = 0;
            foreach(QuestTrigger trigger in _questTriggers) {
                step += trigger.CompleteNum;
            }
            
            return step;
        }
    }
    
    /// <summary>
    /// Uses the same split as QuestCompleteStep; an empty trigger array gives 0.
    /// </summary>
    public int QuestTotalStep {
        get {
            int step = 0;
            if(_questTriggers.Length > 1) {
                return _questTriggers.Length;
            }
           
            foreach(QuestTrigger trigger in _questTriggers) {
                step += trigger.TargetNum;
            }
            return step;
        }
    }
}
