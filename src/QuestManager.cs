/*
 * Keeps the client's common quests and activity quests in step with the server and drives their
 * per-frame logic. Init registers a network listener. A full-list message rebuilds one list. An
 * update message first removes quests by runId, then updates existing quests or adds new ones, and
 * then notifies the GUI. Each new quest is built from server data, initialised, and kept only if
 * IsValid returns true. SyncCommonQuestData and SyncActivityQuestData send changed quest data
 * back, and Run ticks every quest. A static stack of stream positions pairs Begin and End calls,
 * so nested records are written with a length prefix and can be skipped when read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Message;
using UnityEngine;
using Debug = UnityEngine.Debug;

public partial class QuestManager
{
	#region copy from NDataManager
	private const bool _bDebug = false; //是否打印log
	
	/// <summary>
	/// Holds one entry per open Begin call. On write the entry is the position of the length
	/// placeholder; on read it is the position just past the record. Begin and End calls must
	/// therefore nest like brackets, because an unmatched End pops the wrong record or throws on an
	/// empty stack.
	/// </summary>
	private static readonly Stack<Int64> _startPositionStack = new Stack<Int64>();
	/// <summary>
	/// Set by BeginReadQuest to the most recent length read. It is static and shared, so a nested
	/// read overwrites the outer value.
	/// </summary>
	public static int _len = 0;
	
	public static void DebugLog(object log)
	{
	}
	public static void LogWarning(object log)
	{
	}
	#region data logic
	
	/// <summary>
	/// Writes a placeholder 0 and remembers its position, so EndWriteQuest can later overwrite it
	/// with the real record length.
	/// </summary>
	public static void BeginWriteQuest(MemoryStream stream)
	{
		_startPositionStack.Push(stream.Position);
		RecordHelper.WriteInt(stream, 0);
	}
	
	public static void EndWriteQuest(MemoryStream stream)
	{
		Int64 end = stream.Position;
		Int64 start = _startPositionStack.Pop();
		stream.Seek(start, SeekOrigin.Begin);
		// The stored length is end minus start, so it covers the length field as well as the
		// payload. For example, start 10 and end 30 write 20 at position 10. The seek back to 30
		// then lets later writes continue after the record.
		RecordHelper.WriteInt(stream, (int)(end - start));
		stream.Seek(end, SeekOrigin.Begin);
	}
	
	public static int BeginReadQuest(MemoryStream stream)
	{
		Int64 start = stream.Position;
		_len = RecordHelper.ReadInt(stream);
		
		// Because the stored length includes its own field, end is measured from the position
		// before the length was read. For example, start 10 and length 20 give end 30.
		Int64 end = start + _len;
		_startPositionStack.Push(end);
		return _len;
	}
	
	public static void EndReadQuest(MemoryStream stream)
	{
		// Jumps to the recorded end however much of the payload the reader consumed, so a payload
		// that was skipped or only partly read still leaves the stream at the next record.
		Int64 end = _startPositionStack.Pop();
		stream.Seek(end, SeekOrigin.Begin);
	}
	#endregion
	#endregion
}

/// <summary>
///
/// 1、初始化所有任务数据
/// 2、通过网络接收服务器的任务
/// 3、由服务器创建任务
/// 4、管理任务执行
/// 5、将任务数据发送给服务器存储
/// 6、与GUI交互，以提供任务相关的UI显示
/// 
/// </summary>
public partial class QuestManager
{
	private QuestManager(){}

    /// <summary>
    /// Lazy singleton with double-checked locking. The field is volatile so that the unlocked first
    /// check sees a fully constructed instance.
    /// </summary>
    private static volatile QuestManager _instance;
	private static readonly object Lock = new object();

	public static QuestManager Instance
	{
		get
		{
			if (_instance != null) return _instance;
		    lock (Lock)
			{
				if (_instance == null)
				{
					_instance = new QuestManager();
				}
			}
			return _instance;
		}
	}
	
	#region QuestManager
	
	/// <summary>
	/// Both lists are searched by runId. The public properties return these same list objects, so
	/// callers share them and do not get copies.
	/// </summary>
	private readonly List<CommonQuest>			_commonQuests		= new List<CommonQuest>	();
	private readonly List<ActivityQuest>		_activityQuests		= new List<ActivityQuest>();
	public  List<CommonQuest>			CommonQuests		{get{return _commonQuests;}}
	public  List<ActivityQuest>		TimeQuests		{get{return _activityQuests;}}
	
	public void Init()
	{
		// Server quest lists are handled only after this listener is added, so Init must run
		// before those messages arrive.
		MsgCenter.NetworkCenter.AddListener(OnResiveNetMsg, MsgInternalDefine.Network);
	}
	
	/// <summary>
	/// Registers only the quests present at the time of the call; quests added later by update
	/// messages are not covered by this call.
	/// </summary>
	public void RegisterMsg()
	{
		foreach (CommonQuest quest in _commonQuests)
		{
			quest.RegisterMsg();
		}
		foreach (ActivityQuest quest in _activityQuests)
		{
			quest.RegisterMsg();
		}
	}
	
	private void OnResiveNetMsg(MsgBase msg)
	{
		if (this == null) return;
		// Bodies that are not an AbstractNetMessage are ignored, and opcodes other than the four
		// quest opcodes fall to the empty default.
		var body = msg.msgBody as AbstractNetMessage;
		if (body == null)
		{
			return;
		}
		switch (body.Type)
		{
			case (int) AutoGenerate.Type.Opcode.GcAllQuestList:
				FillCommonQuest(body as GcAllQuestList);
				break;
			case (int) AutoGenerate.Type.Opcode.GcAllActivityQuestList:
				FillActivityQuest(body as GcAllActivityQuestList);
				break;
			case (int) AutoGenerate.Type.Opcode.GcQuestUpdatedList:
				UpdateCommonQuest(body as GcQuestUpdatedList);
				break;
			case (int) AutoGenerate.Type.Opcode.GcActivityQuestUpdatedList:
				UpdateActivityQuest(body as GcActivityQuestUpdatedList);
				break;
			default:
				break;
		}
	}
	
	private void FillCommonQuest(GcAllQuestList msg)
	{
		// The list is cleared before the null check, so a null message or null list leaves no
		// common quests.
		_commonQuests.Clear();
		if (msg == null || msg.QuestList == null) return;
		for (int i = 0; i < msg.QuestList.Length; i++)
		{
			DebugLog("fill common quest " + msg.QuestList[i].QuestId);
			// The server QuestId is passed as both constructor arguments. UpdateCommonQuest and
			// GetCommonQuest later match runId against that same QuestId.
			var quest = new CommonQuest(msg.QuestList[i].QuestId, msg.QuestList[i].QuestId);
			quest.Init();
			// A quest that fails IsValid after Init is dropped and is never added.
			if (quest.IsValid())
			{
				quest.missionComplete = msg.QuestList[i].CanClaim;
				quest.ResetByData(msg.QuestList[i].Data);
				_commonQuests.Add(quest);
			}
		}
	}
	
	private void UpdateCommonQuest(GcQuestUpdatedList msg)
	{
		if (msg == null) return;
		if (msg.RemovedList != null)
		{
			// For each local quest the loop scans RemovedList. RemoveAt(i--) makes the loop
			// recheck slot i, which now holds the next element. For example, removing A from
			// [A,B,C] sets i to -1, the loop raises it to 0, and B is checked next.
			for (int i = 0; i < _commonQuests.Count; i++)
			{
				for (int j = 0; j < msg.RemovedList.Length; j++)
				{
					if (_commonQuests[i].runId == msg.RemovedList[j])
					{
						DebugLog("remove common quest " + _commonQuests[i].runId);
						_commonQuests.RemoveAt(i--);
						break;
					}
				}
			}
		}
		if (msg.AddedOrUpdatedList != null)
		{
			for (int i = 0; i < msg.AddedOrUpdatedList.Length; i++)
			{
				// Common quests are matched here by QuestId, while activity updates are matched by
				// InstId.
				CommonQuest thisQuest = GetCommonQuest(msg.AddedOrUpdatedList[i].QuestId);
				if (thisQuest != null)	//现有任务
				{
					DebugLog("update common quest " + msg.AddedOrUpdatedList[i].QuestId);
					thisQuest.missionComplete = msg.AddedOrUpdatedList[i].CanClaim;
					thisQuest.ResetByData(msg.AddedOrUpdatedList[i].Data);
				}
				else	//新增任务
				{
					DebugLog("add new common quest " + msg.AddedOrUpdatedList[i].QuestId);
					thisQuest = new CommonQuest(msg.AddedOrUpdatedList[i].QuestId, msg.AddedOrUpdatedList[i].QuestId);
					thisQuest.Init();
					if (thisQuest.IsValid())
					{
						thisQuest.missionComplete = msg.AddedOrUpdatedList[i].CanClaim;
						thisQuest.ResetByData(msg.AddedOrUpdatedList[i].Data);
						_commonQuests.Add(thisQuest);
					}
				}
			}
		}
		// The GUI is told after every update message, even when nothing changed. FillCommonQuest
		// sends no such message.
		MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.UpdateQuest, this));
	}

	private void FillActivityQuest(GcAllActivityQuestList msg)
	{
		_activityQuests.Clear();
		if (msg == null || msg.QuestList == null) return;
		for (int i = 0; i < msg.QuestList.Length; i++)
		{
			// Activity quests use InstId as their first constructor argument and also take start
			// and over times from the server.
			var quest = new ActivityQuest(msg.QuestList[i].InstId, msg.QuestList[i].QuestId, msg.QuestList[i].StartTime, msg.QuestList[i].OverTime);
			quest.Init();
			if (quest.IsValid())
			{
				quest.missionComplete = msg.QuestList[i].CanClaim;
				quest.ResetByData(msg.QuestList[i].Data);
				_activityQuests.Add(quest);
			}
		}
	}
	
	private void UpdateActivityQuest(GcActivityQuestUpdatedList msg)
	{
		if (msg == null) return;
		if (msg.RemovedList != null)
		{
			for (int i = 0; i < _activityQuests.Count; i++)
			{
				for (int j = 0; j < msg.RemovedList.Length; j++)
				{
					if (_activityQuests[i].runId == msg.RemovedList[j])
					{
						_activityQuests.RemoveAt(i--);
						break;
					}
				}
			}
		}
		if (msg.AddedOrUpdatedList != null)
		{
			for (int i = 0; i < msg.AddedOrUpdatedList.Length; i++)
			{
				ActivityQuest thisQuest = GetActivityQuest(msg.AddedOrUpdatedList[i].InstId);
				if (thisQuest != null)	//现有任务
				{
					DebugLog("update activity quest " + msg.AddedOrUpdatedList[i].InstId);
					thisQuest.missionComplete = msg.AddedOrUpdatedList[i].CanClaim;
					thisQuest.ResetByData(msg.AddedOrUpdatedList[i].Data);
				}
				else	//新增任务
				{
					DebugLog("add new activity quest " + msg.AddedOrUpdatedList[i].InstId);
					thisQuest = new ActivityQuest(msg.AddedOrUpdatedList[i].InstId, msg.AddedOrUpdatedList[i].QuestId, msg.AddedOrUpdatedList[i].StartTime, msg.AddedOrUpdatedList[i].OverTime);
					thisQuest.Init();
					if (thisQuest.IsValid())
					{
						thisQuest.missionComplete = msg.AddedOrUpdatedList[i].CanClaim;
						thisQuest.ResetByData(msg.AddedOrUpdatedList[i].Data);
						_activityQuests.Add(thisQuest);
					}
				}
			}
		}
		MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.UpdateQuest, this));
	}
	
	public CommonQuest GetCommonQuest(long runId)
	{
		for (int i = 0; i < _commonQuests.Count; i++)
		{
			if (_commonQuests[i].runId == runId)
			{
				return _commonQuests[i];
			}
		}
		return null;
	}
	public ActivityQuest GetActivityQuest(long runId)
	{
		for (int i = 0; i < _activityQuests.Count; i++)
		{
			if (_activityQuests[i].runId == runId)
			{
				return _activityQuests[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 完成后，需要确保将数据同步至服务端
	/// </summary>
	private readonly List<long> _notSyncCompleteCommonQuests	= new List<long>();

	/// <summary>
	/// Queued runIds are consumed by the next SyncCommonQuestData call, which clears the queue
	/// whatever it sent.
	/// </summary>
	public	void AddCompleteCommonQuest(long runId)
	{
		_notSyncCompleteCommonQuests.Add(runId);
	}
	/// <summary>
	/// Builds one batched CgUpdateQuest. A complete quest whose runId is queued gets a record of
	/// (runId, true, null) and skips the change check, so its changed flag is not reset. Every
	/// other quest sends its current data only when it has changed, and its flag is reset. For
	/// example, quest 5 complete and queued gives (5, true, null), and a changed quest 6 gives (6,
	/// its completion flag, its data). Nothing is sent when no record was built.
	/// </summary>
	public	void SyncCommonQuestData()
	{
		List<QuestMacro> questDatas = new List<QuestMacro>();
		for (int i = 0; i < _commonQuests.Count; i++)
		{
			CommonQuest quest = _commonQuests[i];
			if (quest.missionComplete)
			{
				bool notSyncComplete = false;
				foreach (var comp in _notSyncCompleteCommonQuests)
				{
					if (comp == quest.runId)
					{
						notSyncComplete = true;
						break;
					}
				}
				if (notSyncComplete)
				{
					DebugLog("missionComplete quest " + quest.questId);
					questDatas.Add(new QuestMacro((int)quest.runId, true, null));
					continue;
				}
			}
			if (quest.IsDataChanged())
			{
				quest.ResetDataChanged();
				DebugLog("IsDataChanged quest " + quest.questId);
				questDatas.Add(new QuestMacro((int)quest.runId, quest.missionComplete, quest.GetData()));
			}
		}
		if (questDatas.Count > 0)
		{
			CgUpdateQuest updateQuest = new CgUpdateQuest(MapDataCollection.PlayerId, questDatas.ToArray());
			NetMessageCenter.Instance.AddMessage(updateQuest);
		}
		// The queue is cleared even when some entries matched no complete quest.
		_notSyncCompleteCommonQuests.Clear();
	}
	/// <summary>
	/// Unlike common quests, each changed activity quest is sent as its own message, always with
	/// completion false and 0 for the last two fields.
	/// </summary>
	public	void SyncActivityQuestData()
	{
		for (int i = 0; i < _activityQuests.Count; i++)
		{
			ActivityQuest quest = _activityQuests[i];
			if (quest.IsDataChanged())
			{
				quest.ResetDataChanged();
				var activityQuest = new ActivityQuestMacro(quest.runId, quest.questId, false, quest.GetData(), 0, 0);
				CgUpdateActivityQuest updateQuest = new CgUpdateActivityQuest(MapDataCollection.PlayerId, activityQuest);
				NetMessageCenter.Instance.AddMessage(updateQuest);
				DebugLog("SyncActivityQuestData"+updateQuest);
			}
		}
	}
	public	void ClaimCommonQuest(long runId)
	{
		CommonQuest quest = GetCommonQuest(runId);
		if (quest != null)
		{
			quest.ClaimQuest();
		}
	}
	public	void ClaimActivityQuest(long runId)
	{
		ActivityQuest quest = GetActivityQuest(runId);
		if (quest != null)
		{
			quest.ClaimQuest();
		}
	}
	
	/// <summary>
	/// Counts quests that are complete but not yet claimed.
	/// </summary>
	public int CommonQuestCompletCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < CommonQuests.Count; i++)
			{
				if (CommonQuests[i].missionComplete && !CommonQuests[i].hasClaimed)
				{
					count++;
				}
			}
			return count;
		}
	}
	
	public int TimeQuestCompletCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < TimeQuests.Count; i++)
			{
				if (TimeQuests[i].missionComplete && !TimeQuests[i].hasClaimed)
				{
					count++;
				}
			}
			return count;
		}
	}
	
	/// <summary>
	/// Common quests are run before activity quests on each call.
	/// </summary>
	public void Run()
	{
		if (_commonQuests != null)
		{
			foreach (CommonQuest quest in _commonQuests)
			{
				quest.Run();
			}
		}
		if (_activityQuests != null)
		{
			foreach (ActivityQuest quest in _activityQuests)
			{
				quest.Run();
			}
		}
	}
	#endregion
}
