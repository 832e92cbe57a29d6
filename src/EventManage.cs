/*
 * Runs the tutorial. It builds chains of actions from the editor config tables, steps the current
 * action every frame, and records progress locally and on the server. Init turns each configured
 * event into a GameEvent whose actions are linked by StartNextActionID, with 0 ending the chain.
 * SetEventIndex, InitiativeEvent, LoadEventRun or LevelConditionEvent then place one event into
 * slot 0 of the parallel slot arrays. Update runs that slot's current action; when the action
 * reports finished, Update moves to the next ID, saves when the save point changes, and closes the
 * tutorial when the next ID is 0. LoadEventData must run before InitiativeEvent or LoadEventRun,
 * and Init must fill EventList before any of them.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;
using System;
using AutoGenerate.Type;

/// <summary>
/// 事件管理（单例，通过EventManage.Instance获取它的实例）：
/// 存有配置的事件，并依次让事件管理自身
/// </summary>
internal class EventManage
{
    /// <summary>
    /// Backing field of the singleton. Instance creates it on first read. Clear drops it, so the
    /// next read starts again with every flag at its default.
    /// </summary>
    private static volatile EventManage instance = null;

    /// <summary>
    /// 事件状态
    /// </summary>
    public enum EventActionType
    {
        /// <summary>
        /// An action's category is its config ActionType divided by 100000 with integer division. A
        /// type of 200305 gives 2, so it is treated as an operation.
        /// </summary>
        dialog = 1,//对话状态
        operation = 2,//操作状态
        npc = 3,//Npc执行
        Rewards = 4,//奖励发放
        Loosen = 5,//解除状态
        InitTroops = 6,//初始部署城镇军队
    }

    /// <summary>
    /// 第一次攻击出现的装备
    /// </summary>
    public enum GetEquip
    {
        GetOne = 1,
        GetTwo = 2,
        GetThree = 3,
    }

    //接受存储了事件ActionList的个数
    private const int ArrayLength = 5;

    //保存事件初始完成的状态
    public const int IntTrue = 0;
    //保存事件初始未完成时，计步器+1闪烁一下再变成 0初始完成 的状态
    public const int IntFlash = 1;

    /// <summary>
    /// When true, the next Update in Home mode opens the first nickname view and then clears this
    /// flag. It is set when the tutorial ends at home, when it is skipped, or when a loaded
    /// finished save has renameCount 0. While it is pending it also holds back the automatic
    /// FinishEventSave in Update.
    /// </summary>
    private bool PopFristPlayName = false;
	/// <summary>
	/// 是否删除RMS，调动下一场资源时通知
	/// </summary>
	private bool _deleteRMS = false;
    /// <summary>
    /// True while slot 0 holds a running event. It is cleared when the last action finishes, on
    /// skip, and when SetDeleteRMS is set to true. It also decides whether saves send FinishEvent 1
    /// or -1.
    /// </summary>
    private bool _isRun = false;//判断教学是否开始了

    /// <summary>
    /// Once true, InitiativeEvent does nothing and Update stops calling FinishEventSave. It is set
    /// by FinishEventSave without Skip, or by a loaded save whose finish flag is -1.
    /// </summary>
    private bool _isFinshEventSave = false;//判断教学是否成功保存
    //完结的场景才加载首场教学的战锤等物品
    private bool _StartEventLevel = false;

    /// <summary>
    /// Snapshot of the home map built by SaveCginfo. It stays null until the first snapshot taken
    /// in Home mode.
    /// </summary>
    private Message.CgAllInfo _cginfo;

    private HeroInfo _heroInfo;

    //存有教学进度结束的开关，一场教学只有一个开关
    private List<bool> EventFinishList = new List<bool>();
    //所有事件的容器
    private List<GameEvent> EventList = new List<GameEvent>();

    //保存事件的Index(暂时设为数组容量5-常数)
    private int[] EventIndexArray = new int[ArrayLength];
    //保存事件StartNextEvent的index引用
    private GameEvent[] EventRingArray = new GameEvent[ArrayLength];
    //保存actionList的actionID,随着事件管理不断更新
    private int[] ActionIndexArray = new int[ArrayLength];
    //事件存储点的actionID
    private int[] ActionSaveIndexArray = new int[ArrayLength];
    //记录事件存储点上一节点的ActionID
    private int[] ActionLastIndexArray = new int[ArrayLength];
    /// <summary>
    /// Set when a started or loaded event sits at action ID 1. Update consumes it once to start the
    /// card event before any action runs.
    /// </summary>
    private bool CardEventPlay = false;

    /// <summary>
    ///最后保存的事件ActionID
    ///用于RMS和服务器的数据交互
    /// </summary>
    private int _LastSaveActionID = 1;
    /// <summary>
    /// 是否更换过nickname
    /// </summary>
    private bool _isReName = true;

	//是否启动事件
	private bool _isActivation = true;
    //是否是切场景保存
    public bool SwitchStageSave = false;

    //第一次游戏标志
    private bool _FristPlayGame = true;

    //主场景存档时的状态
    private bool isBackBuildingSaveEvent = true;

    //获得战锤等装备
    private AutoGenerate.Type.EquipName[] _stageLevelinfos = new AutoGenerate.Type.EquipName[3];
    
    /// <summary>
    /// A manager built here shares no state with the one returned by Instance, which every other
    /// caller in this class uses.
    /// </summary>
    public EventManage()
    {
    }

    /// <summary>
    /// 获取回主城后，传送到服务器的信息
    /// </summary>
    public Message.CgAllInfo GetCgInfo
    {
        get
        {
            // Null until SaveCginfo has run in Home mode. SaveBuildingCginfo builds it when it is
            // missing.
            return _cginfo;
        }
    }

	/// <summary>
	/// 获取事件状态，如果有一个正在运行，则认为整体为正在运行
	/// </summary>
	public bool GetEventRun
	{
		get
		{
			return _isRun;
		}
	}

	public bool IsTutorial
	{
		// The tutorial counts as in progress only while an event runs and its finished state has
		// not been saved yet.
		get { return _isRun && !_isFinshEventSave; }
	}

    /// <summary>
    /// 设置删除RMS
    /// </summary>
    public bool SetDeleteRMS
    {
        set { 
            _deleteRMS = value;
            // Asking for RMS deletion also stops the run, and Update skips all slot work while
            // _deleteRMS stays true.
            if (_deleteRMS)
            {
                _isRun = false;
            }
        }
    }

    /// <summary>
    /// 设置是否添加事件
    /// 在切换场景的过程中，Event的Update会找不到正确的GameEventViewManage对象
    /// 进而报错。
    /// </summary>
    public bool IsActivation
    {
        get
        {
            return _isActivation;
        }
        set
        {
            _isActivation = value;
            // Deactivating during a run rebuilds EventList through Init. EventRingArray still
            // holds its old GameEvent reference and the slot ID arrays keep their values.
            // Activating never calls Init.
            if (_isActivation == false)
            {
                if (_isRun == true)
                {
                    Init();
                }
            }
        }
    }
    
    /// <summary>
    /// 单例类,只初始化一次
    /// </summary>
    public static EventManage Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first read. All later reads return the same object until Clear runs.
                instance = new EventManage();
            }
            return instance;
        }
    }

    public static void Clear()
    {
        // Anything still holding the old reference keeps its stale state; the next Instance read
        // builds a fresh manager.
        instance = null;
    }

    /// <summary>
    /// 每帧调用：记录各事件当前状态
    /// </summary>
    public void Update()
    {
        // Slot work runs only while activated and while no RMS deletion is pending. Only slot 0 is
        // ever filled by the methods here, so the other four slots stay null and are skipped.
        if (EventRingArray != null && IsActivation && _deleteRMS == false)
        {
            for (int i = 0; i < EventRingArray.Length; i++)
            {
                if (EventRingArray[i] != null && EventRingArray[i].IsEventFinish == false)
                {
                    // The card event takes a whole frame. It starts once when flagged at action 1,
                    // and Update returns so no action runs until a later frame.
                    if (CardEventPlay && ActionIndexArray[i] == 1)
                    {
                        GameEventViewManage.Instance.StartCardEvent();
                        CardEventPlay = false;
                        return;
                    }
                    else if (GameEventViewManage.Instance.CardEventObj != null && GameEventViewManage.Instance.CardEventObj.SetCardEventStart)
                    {
                        return;
                    }
                    else if (EventState.Instance.GetCardEventFinish == false && Application.loadedLevelName.Equals("ui_006_Event") == false)
                    {
                        EventState.Instance.SetCardEventFinish = true;
                        Level.Instance.gameScene.sceneMap.screenDrag.SetCameraScaleAnim(1, 2f, Level.Instance.gameScene.sceneMap.screenDrag.enterSceneAnimationCurve);
                        Level.Instance.gameScene.sceneMap.screenDrag.PlayCameraAnim();
                        Level.Instance.PlayCloudAnimation();
                    }
                    
                    //执行事件的选项
                    if (EventRingArray[i].GetAction(ActionIndexArray[i]).GetRunFinish == false)
                    {
                        EventRingArray[i].GetAction(ActionIndexArray[i]).Run();
                        // Checked after every Run, so a scene-switch operation in the build state
                        // is saved at home before the switch completes.
                        BackBuildingSaveEvent(i);
                        if (EventRingArray[i].GetAction(ActionIndexArray[i]).GetRunFinish == true)
                        {
                            Update();
                        }
                    }
                    else
                    {
                        // lastActionId keeps the ID from before the step. The end check below uses
                        // it to tell a real step to 0 from already being at 0.
                        int lastActionId = ActionIndexArray[i];
                        // The finished action restores its menu, told the type of the action that
                        // follows. This happens before the index moves, because afterwards the
                        // finished action is no longer current.
                        EventRingArray[i].GetAction(ActionIndexArray[i]).ReinstateActionMenu(EventRingArray[i].GetAction(EventRingArray[i].GetAction(ActionIndexArray[i]).StartNextActionID).GetActionType);
                        // Remembering the previous ID lets BackLastAction step back exactly one
                        // action.
                        ActionLastIndexArray[i] = ActionIndexArray[i];
                        ActionIndexArray[i] = EventRingArray[i].GetAction(ActionIndexArray[i]).StartNextActionID;
                        // The save point comes from the new action. For example, if actions 6 and
                        // 7 both have SaveActionID 5, a reload during either one resumes at action
                        // 5.
                        ActionSaveIndexArray[i] = EventRingArray[i].GetAction(ActionIndexArray[i]).SaveActionID;
                        EventRingArray[i].GetAction(ActionIndexArray[i]).SetActionMenu();
                        EventRingArray[i].GetAction(ActionIndexArray[i]).Run();

                        // Any step clears the switch-stage flag, so SwitchStageSaveEvent then
                        // records the current save point instead of _LastSaveActionID.
                        SwitchStageSave = false;

                        // A server save happens only when the save point changes. Stepping from 6
                        // to 7 with both on save point 5 saves nothing. The step to 0 is not saved
                        // here; it saves below after _isRun is cleared, so FinishEvent goes out as
                        // -1.
                        if (_LastSaveActionID != ActionSaveIndexArray[i])
                        {
                            _LastSaveActionID = ActionSaveIndexArray[i];
                            if (ActionIndexArray[i] != 0)
                            {
                                SaveEventData();
                            }
                        }

                        // Action ID 0 ends the chain. The event is marked finished, the slot
                        // emptied, _isRun cleared and progress saved.
                        if (ActionIndexArray[i] == 0)
                        {
                            // The bind text appears only when this frame actually stepped to 0.
                            if (lastActionId != ActionIndexArray[i])
                            {
                                LoginManager.Instance.ShowBindText();
                            }
                            EventRingArray[i].SetIsEventFinish = true;
                            // Logs the tutorial finish through NativeBridges, then hides other
                            // buttons if the level is an attack.
                            NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_FINISH);
                            EventFinishAttackEnd();

                            //重置事件矩阵为空，循环结束
                            EventRingArray[i] = null;
                            EventIndexArray[i] = 0;
                            _isRun = false;
                            
                            SaveEventData();
                            //清除对建筑物的Ast占用
                            CancelSelectBuilding();
                            // Resets the shared tutorial state. In Home mode the nickname view is
                            // queued through PopFristPlayName for the code below.
                            EventState.Clear();
                            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Home)
                            {
                                PopFristPlayName = true;
                            }
                        }
                    }
                    // A slot still on a real action keeps _isRun true. It also clears the
                    // _StartEventLevel flag that InitEventAttackTroops set.
                    if (ActionIndexArray[i] != 0)
                    {
                        _isRun = true;
                        _StartEventLevel = false;
                    }
                }
            }
        }
        //正常游戏直接设为新手结束
        if (!ConfigManager.Instance.DebugGameEventHelp && !_isFinshEventSave && !ConfigManager.Instance.DebugEvent && !PopFristPlayName)
        {
            // With neither tutorial debug flag on, the tutorial is marked finished straight away.
            // FinishEventSave sets _isFinshEventSave, so this fires on the first Update only, and
            // it waits while a nickname popup is pending.
            FinishEventSave(false);
        }

        if (PopFristPlayName && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Home)
        {
            // The popup waits until Home mode and is then cleared, so it opens once.
            LoginManager.Instance.OpenFirstNickNameView();
            PopFristPlayName = false;
        }
	}

    /// <summary>
    /// 基地升级的时候会卡断，是不是要保存分两种情况
    /// </summary>
    private bool IsSave(int i)
    {
        // Returns false only for an OperationAction that completes on a scene switch. Every other
        // action, including ones whose category is not operation, counts as savable.
        int actionType = EventRingArray[i].GetAction(ActionIndexArray[i]).GetActionType;

        //统一，如果是切换场景，不保存记录
        if (actionType / 100000 == (int)EventActionType.operation)
        {
            OperationAction opertaionAction = EventRingArray[i].GetAction(ActionIndexArray[i]) as OperationAction;
            if (opertaionAction != null)
            {
                if (opertaionAction.GetCompleteConditions == CompleteConditionsType.SwitchStage)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool SetisBackBuildingSaveEvent
    {
        // Set to true again to let BackBuildingSaveEvent save once more.
        set { isBackBuildingSaveEvent = value; }
    }
    /// <summary>
    /// 切换到主场景也保存的情况
    /// </summary>
    private void BackBuildingSaveEvent(int i)
    {
        // Acts only on real actions (ID 1 and up), and at most once until
        // SetisBackBuildingSaveEvent turns the flag back on, because a save clears it.
        if (ActionIndexArray[i] < 1 || !isBackBuildingSaveEvent)
        {
            return;
        }
        int actionType = EventRingArray[i].GetAction(ActionIndexArray[i]).GetActionType;

        //统一，如果是切换场景，不保存记录
        if (actionType / 100000 == (int)EventActionType.operation)
        {
            OperationAction opertaionAction = EventRingArray[i].GetAction(ActionIndexArray[i]) as OperationAction;            
            if (opertaionAction != null)
            {
                // Saves only when the current operation completes on a scene switch, belongs to
                // the build running state, and the level is in Home mode.
                if (opertaionAction.GetCompleteConditions == CompleteConditionsType.SwitchStage && 
                    opertaionAction.GetGameRuningState == GameRuningStateType.GameBuildState)
                {
                    if (Level.Instance != null && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Home)
                    {
                        // A player ID of 0 only logs a warning. The record is still built and sent
                        // with ID 0.
                        if (MapDataCollection.PlayerId == 0)
                        {
                            Debug.LogWarning("SaveEventData   false ----------------" );
                        }

                        Message.CgPlayerEventRecord msgEvent = new Message.CgPlayerEventRecord();
                        msgEvent.PlayerId  = MapDataCollection.PlayerId;
                        msgEvent.CurrentEvent = new Message.EventMacro();
                        msgEvent.CurrentEvent.FristPlayGame = 1;
                        // Only slot 0 is written. FinishEvent is 1 while running and -1 otherwise.
                        msgEvent.CurrentEvent.EventID = EventIndexArray[0];
                        msgEvent.CurrentEvent.ActionID = ActionSaveIndexArray[0];
                        msgEvent.CurrentEvent.FinishEvent = _isRun ? 1 : -1;
                        // SaveCginfo refreshes the home snapshot before the map data goes to the
                        // server and the map and UID records are written to disk.
                        SaveCginfo();
                        RecordManager.SendAllMapDataToServer(msgEvent);
                        RMS.Instance.SaveRecord(RecordDataType.MapLocalData);
                        RMS.Instance.SaveRecord(RecordDataType.Uid);
                        RMS.Instance.SaveToDisk();
                        isBackBuildingSaveEvent = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Writes slot 0's progress. With outSave false it returns early when tutorial help is off or
    /// the level is in Attack mode; otherwise it snapshots home, syncs crystal costs, sends map
    /// data and saves RMS to disk. With outSave true those checks are skipped and the record is
    /// only queued on NetMessageCenter.
    /// </summary>
    public void SaveEventData(bool outSave = false)
    {
        if (outSave == false)
        {
            if (ConfigManager.Instance.DebugGameEventHelp == false || Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
            {
                return;
            }
        }

        Message.CgPlayerEventRecord msgEvent = new Message.CgPlayerEventRecord();
        msgEvent.PlayerId  = MapDataCollection.PlayerId;
        msgEvent.CurrentEvent = new Message.EventMacro();
        msgEvent.CurrentEvent.FristPlayGame = 1;
        msgEvent.CurrentEvent.EventID = EventIndexArray[0];
        msgEvent.CurrentEvent.ActionID = ActionSaveIndexArray[0];
        msgEvent.CurrentEvent.FinishEvent = _isRun?1:-1;
        if (outSave == false)
        {
            SaveCginfo();

            // The crystal cost sync message is added before the map data and event record are
            // sent.
            Level.Instance.PlayerRole.ResourceManager.AddSyncEventCostCrystalMsg();
            RecordManager.SendAllMapDataToServer(msgEvent);
            RMS.Instance.SaveRecord(RecordDataType.MapLocalData);
            RMS.Instance.SaveRecord(RecordDataType.Uid);
            RMS.Instance.SaveToDisk();
		}else{
            NetMessageCenter.Instance.AddMessage(msgEvent);
        }

    }
    public void AttackEndSaveEvent()
    {
        // Saves at attack end only when EventState reports that the event hero levelled up.
        if (EventState.Instance.GetEventHeroLevelUp)
        {
            SwitchStageSaveEvent();
        }
    }
    public void SwitchStageSaveEvent(bool getEquipment = false)
    {
        // Flushes pending changesets and queued messages first, then sends this record at once
        // rather than queueing it.
        Message.CgPlayerEventRecord msgEvent = new Message.CgPlayerEventRecord();
        msgEvent.PlayerId  = MapDataCollection.PlayerId;
        msgEvent.CurrentEvent = new Message.EventMacro();
        msgEvent.CurrentEvent.FristPlayGame = 1;
        msgEvent.CurrentEvent.EventID = EventIndexArray[0];
        // After a scene-switch save flagged by SwitchStageSave, the last saved point is reused;
        // otherwise slot 0's current save point is sent.
        msgEvent.CurrentEvent.ActionID = SwitchStageSave ? _LastSaveActionID : ActionSaveIndexArray[0];
        msgEvent.CurrentEvent.FinishEvent = _isRun ? 1 : -1;
        // All map data is marked clean, then the role, resource-producing and troop-produced
        // records are refreshed before the changeset flush.
        RecordManager.Instance().CurrentMapData.SetAllDataNotDirty();
        RecordManager.Instance().CurrentMapData.RefeshByType(Record.RecordType.RoleRecord, MapDataCollection.SubRefeshType.defalut);
        RecordManager.Instance().CurrentMapData.RefeshByType(Record.RecordType.RecordResourceProducing, MapDataCollection.SubRefeshType.defalut);
        RecordManager.Instance().CurrentMapData.RefeshByType(Record.RecordType.RecordTroopProduced, MapDataCollection.SubRefeshType.defalut);
        MapChangesetCollection.Instance().Flush2();
        NetMessageCenter.Instance.Flush();

        NetMessageCenter.Instance.SendMessageImmediately(msgEvent);
    }

    private void SaveCginfo()
    {
        // Does nothing unless there is a level with a scene in Home mode and a player role.
        if (Level.Instance == null || Level.Instance.gameScene == null || Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Home || Level.Instance.PlayerRole == null) 
        {
            return;
        }

        List<SundryBase> sundryList = Level.Instance.PlayerRole.SundriesManager.SundryList;
        // The sundry records are cleared first so each sundry appears once per snapshot rather
        // than piling up across saves.
        RecordManager.Instance().CurrentMapData.sundryRecords.Clear();
        foreach (SundryBase item in sundryList)
        {
            Record.RecordSundry record = new Record.RecordSundry();
            // Each sundry's id is marked as used in the sundry UID pool before its record is
            // written.
            UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).UseBuildingUid(item.id);

            item.SaveToRecord(record);
            RecordManager.Instance().CurrentMapData.sundryRecords.Add(record);
        }

        // The whole current map is turned into the network message kept for GetCgInfo and
        // SaveBuildingCginfo.
        _cginfo = RecordManager.Instance().CurrentMapData.ToNetMessage();
    }

    public void LoadEventData(int fristdata, int eventdata, int actiondata, int finishdata, int renameCount)
    {
        Debug.Log("LoadEventData isrun:" + _isRun);
        // Applied only while nothing runs, so a later load cannot overwrite a live tutorial.
        if (!_isRun)
        {
            //第一次玩游戏
            FristPlayGame = fristdata == 0;			
            EventIndexArray[0] = eventdata;
            ActionIndexArray[0] = actiondata;
			// A finish flag of -1 means the tutorial was completed. The nickname popup is queued
			// only when renameCount is 0.
			if (finishdata == -1)
			{
				_isFinshEventSave = true;
                PopFristPlayName = renameCount == 0;
			}
			
			// A first game with event and action both 0 logs the activation event.
			if (FristPlayGame && eventdata == 0 && actiondata == 0)
			{
                NativeBridges.LogEvent(UserLogEventDefine.ACTIVITON);
			}

            // Tutorial troops are set up for a first game, or for an unfinished save resuming at
            // action 1, but only when tutorial help is on.
            if (FristPlayGame || (!_isFinshEventSave && actiondata == 1))
            {
                if (ConfigManager.Instance.DebugGameEventHelp)
                {
                    InitEventAttackTroops();
                }
            }
            // A save at action 1 starts with the card event on the next Update.
            if (ActionIndexArray[0] == 1)
            {
                CardEventPlay = true;
            }
            Debug.Log ("FristPlayGame:" + _FristPlayGame + ",actiondata:" + actiondata+"eventdata:"+eventdata);
        }
    }

    public void LoadEventRun()
    {
        // Resumes a save only when tutorial help is on, this is not a first game, and no event is
        // running.
        if (!ConfigManager.Instance.DebugGameEventHelp || _FristPlayGame || _isRun)
        {
            return;
        }

        // Only slot 0 is restored.
        for (int i = 0; i < 1; i++)
        {
            for (int j = 0; j < EventList.Count; j++)
            {
                // If several configured events share the saved ID, the last match wins. With no
                // match the slot stays empty and _isRun is unchanged.
                if (EventList[j].EventID == EventIndexArray[i])
                {
                    EventRingArray[i] = EventList[j];
                    // The save point and the last saved ID both come from the resumed action, so
                    // the first step after resuming saves only if its save point differs.
                    ActionSaveIndexArray[i] = EventRingArray[i].GetAction(ActionIndexArray[i]).SaveActionID;
                    _LastSaveActionID = ActionSaveIndexArray[i];
                    // Setting IsActivation to true does not call Init; only deactivation during a
                    // run does.
                    IsActivation = true;
                    _isRun = true;
					EventState.Instance.SetIsShowAttackHelp = false;
                }
            }
        }
        
    }

    /// <summary>
    /// 返回事件管理当前行为的之前行为
    /// </summary>
    public bool BackLastAction(ActionBase actionBase)
    {
        // Steps the first slot that has a recorded previous action back by one. The current action
        // is recovered, the index returns to the previous ID, and that action is recovered and its
        // menu set. ActionLastIndexArray is not changed, so only one step back is held. Returns
        // false when no slot qualifies.
        if (EventRingArray != null)
        {
            for (int i = 0; i < EventRingArray.Length; i++)
            {
                if (EventRingArray[i] != null && ActionLastIndexArray[i] != 0)
                { 
                     EventRingArray[i].GetAction(ActionIndexArray[i]).RecoveryAction();

                    ActionIndexArray[i] = ActionLastIndexArray[i];
 
                    EventRingArray[i].GetAction(ActionIndexArray[i]).RecoveryAction();
                    EventRingArray[i].GetAction(ActionIndexArray[i]).SetActionMenu();
					return true;
                }
            }
        }
        return false;
    }
    public int[] GetActionIndexArray
    {
        get
        {
            // Returns the save-point array itself, not the current action IDs. As an array
            // reference, writes through it change this manager's state.
            return ActionSaveIndexArray;
        }
    }
    public List<int> SetActionIndexArray
    {
        set 
        {
            // Copies the list into the current action IDs slot by slot. Slots past the list's
            // length keep their values, and entries past five are ignored. A null value throws at
            // Count.
            List<int> actionLst = new List<int>();
            actionLst = value;
            for (int i = 0; i < ActionIndexArray.Length; i++)
            {
                if (i < actionLst.Count)
                {
                    ActionIndexArray[i] = actionLst[i];
                }
                
            }
        }
    }
    public bool FristPlayGame
    {
        get
        {
            return _FristPlayGame;
        }
        set
        {
            _FristPlayGame = value;
        }
    }

    public int[] GetEventIndexArray
    {
        get
        {
            // Returns the live event ID array, so changes made through it reach slot 0's saved
            // event ID.
            return EventIndexArray;
        }
    }
    public List<int> SetEventIndexArray
    {
        set
        {
            // Copies up to five IDs in order; extra entries are skipped and missing ones leave the
            // slot unchanged.
            List<int> eventIdLst = new List<int>();
            eventIdLst = value;
            for (int i = 0; i < eventIdLst.Count; i++)
            {
                if (i < EventIndexArray.Length)
                { 
                    EventIndexArray[i] = eventIdLst[i]; 
                }
                
            }
        }
    }

    public void Init()
    {
        // Editor mode keeps whatever EventList already holds.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Editor)
        {
            return;
        }

        Debug.Log("EventManager Init.");
        // Clearing first means repeated calls replace the events instead of appending duplicates.
        EventList.Clear();
        int count = CharacterDefineData.Instance.Manager.GameEventEditorEventData.GameEventEditorEventList.Count;
        // Events are read by keys 1 through the row count, so event rows must be keyed
        // contiguously from 1.
        for (int i = 1; i <= count; i++)
        {
            GameEvent gameEvent = new GameEvent();
            gameEvent.EventID = CharacterDefineData.Instance.Manager.GameEventEditorEventData.GetPropertyByKeyName(i).EventID;
            gameEvent.EventStart = CharacterDefineData.Instance.Manager.GameEventEditorEventData.GetPropertyByKeyName(i).EventStart;

            gameEvent.ConditionID = CharacterDefineData.Instance.Manager.GameEventEditorEventData.GetPropertyByKeyName(i).ConditionID;
            gameEvent.StartNextEvent = CharacterDefineData.Instance.Manager.GameEventEditorEventData.GetPropertyByKeyName(i).StartNextEvent;
            int next = CharacterDefineData.Instance.Manager.GameEventEditorEventData.GetPropertyByKeyName(i).EventStartActionID;
            // Walks the action chain from EventStartActionID. Each handled category reads common
            // fields from the action table by action ID and its own fields from a table keyed by
            // the full actionType, then moves on to StartNextActionID until that is 0.
            while (next != 0)
            {
                int actionType = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).ActionType;
                // For example, an actionType of 511000 gives 5 and builds a LoosenAction.
                switch (actionType / 100000)
                {
                    case (int)EventActionType.dialog:
                        {
                            DialogAction dialogAction = new DialogAction();
                            dialogAction.ActionID = next;
                            dialogAction.SetActionType = actionType;
                            dialogAction.SetTipTextID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).TipTextID;
                            dialogAction.StartNextActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).StartNextAction;
                            
                            dialogAction.SaveActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).SaveActionID;
                            // Dialog layout comes from the dialog table keyed by actionType, so
                            // actions that share a type share one layout and text list.
                            dialogAction.SetDialogHead = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).DialogHead;
                            dialogAction.SetDialogHeadPostion = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).DialogHeadPostion;
                            dialogAction.SetDialogTextBoxType = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).DialogTextBoxType;
                            dialogAction.SetDialogTextBoxSize = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).DialogTextBoxSize;
                            dialogAction.SetTextBoxPostion = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).TextBoxPostion;
                            dialogAction.SetIsPause = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).IsPause;
                            string[] textID = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).DialogTextID;
                            dialogAction.AddDialogTextID(textID);
                            dialogAction.SetDialogShowHeads = CharacterDefineData.Instance.Manager.GameEventEditorDialogActionData.GetPropertyByKeyName(actionType).ShowHeads;
                            gameEvent.AddAction(dialogAction);
                            next = dialogAction.StartNextActionID;
                            break;
                        }

                    case (int)EventActionType.operation:
                        {
                            OperationAction operationAction = new OperationAction();
                            operationAction.ActionID = next;
                            operationAction.SetActionType = actionType;
							operationAction.SetTipTextID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).TipTextID;
                            operationAction.StartNextActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).StartNextAction;
                            operationAction.SaveActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).SaveActionID;

                            operationAction.SetGameRuningState = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).GameRuningState;
                            operationAction.SetIsContainCamera = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).IsContainCamera;
                            // Camera and tip positions are stored as float arrays and converted by
                            // FloatToVector3.
                            operationAction.SetCameraPostion = FloatToVector3(CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).CameraLookPostion);
                            operationAction.SetCameraSale = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).CameraSale;
                            operationAction.SetTipArrowType = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).TipArrowType;
                            operationAction.SetTipButton = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).TipButton;
                            operationAction.SetArrowPostion = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).TipArrowPostion;
                            operationAction.SetIsPause = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).IsPause;
                            operationAction.SetTipPostion = FloatToVector3(CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).TipPostion);
                            operationAction.SetCompleteConditions = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).CompleteConditions;
                            operationAction.SetConditionsNumber = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).ConditionsNumber;
                            operationAction.SetBuildingCreatPos = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).BuildingCreatPos;
                            operationAction.SetDelayTimeNumber = CharacterDefineData.Instance.Manager.GameEventEditorOperationActionData.GetPropertyByKeyName(actionType).DelayTimeNumber;
                            gameEvent.AddAction(operationAction);
                            next = operationAction.StartNextActionID;
                            break;
                        }

                    case (int)EventActionType.npc:
                        {
                            NPCAction nPCAction = new NPCAction();
                            nPCAction.ActionID = next;
                            nPCAction.SetActionType = actionType;
							nPCAction.SetTipTextID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).TipTextID;
                            nPCAction.StartNextActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).StartNextAction;
                            nPCAction.SaveActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).SaveActionID;

                            nPCAction.SetTroopsState = CharacterDefineData.Instance.Manager.GameEventEditorNPCActionData.GetPropertyByKeyName(actionType).TroopsState;
                            nPCAction.SetNPCTroopName = CharacterDefineData.Instance.Manager.GameEventEditorNPCActionData.GetPropertyByKeyName(actionType).NPCTroopName;
                            nPCAction.SetTroopsNumber = CharacterDefineData.Instance.Manager.GameEventEditorNPCActionData.GetPropertyByKeyName(actionType).TroopsNumber;
                            nPCAction.SetTroopsPutPostion = FloatToVector3(CharacterDefineData.Instance.Manager.GameEventEditorNPCActionData.GetPropertyByKeyName(actionType).TroopsPutPostion);
                            nPCAction.SetTroopsPutVelocity = CharacterDefineData.Instance.Manager.GameEventEditorNPCActionData.GetPropertyByKeyName(actionType).TroopsPutVelocity;
                            nPCAction.SetAtOnceNext = CharacterDefineData.Instance.Manager.GameEventEditorNPCActionData.GetPropertyByKeyName(actionType).AtOnceNext;
                            gameEvent.AddAction(nPCAction);
                            next = nPCAction.StartNextActionID;
                            break;
                        }

                    case (int)EventActionType.Rewards:
                        {
                            RewardsAction rewardsAction = new RewardsAction();
                            rewardsAction.ActionID = next;
                            rewardsAction.SetActionType = actionType;
							rewardsAction.SetTipTextID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).TipTextID;
                            rewardsAction.StartNextActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).StartNextAction;
                            rewardsAction.SaveActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).SaveActionID;

                            rewardsAction.SetRewardActionType = CharacterDefineData.Instance.Manager.GameEventEditorRewardsActionData.GetPropertyByKeyName(actionType).RewardActionType;
                            rewardsAction.SetRewardNumber = CharacterDefineData.Instance.Manager.GameEventEditorRewardsActionData.GetPropertyByKeyName(actionType).RewardNumber;
                            rewardsAction.SetEquipmentName = CharacterDefineData.Instance.Manager.GameEventEditorRewardsActionData.GetPropertyByKeyName(actionType).EquipmentName;
                            gameEvent.AddAction(rewardsAction);
                            next = rewardsAction.StartNextActionID;
                            break;
                        }


                    case (int)EventActionType.Loosen:
                        {
                            LoosenAction loosenAction = new LoosenAction();
                            loosenAction.ActionID = next;
                            loosenAction.SetActionType = actionType;
							loosenAction.SetTipTextID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).TipTextID;
                            loosenAction.StartNextActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).StartNextAction;
                            loosenAction.SaveActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(next).SaveActionID;

                            loosenAction.SetGameRuningState = CharacterDefineData.Instance.Manager.GameEventEditorLoosenActionData.GetPropertyByKeyName(actionType).GameRuningState;
                            loosenAction.SetProhibitAction = CharacterDefineData.Instance.Manager.GameEventEditorLoosenActionData.GetPropertyByKeyName(actionType).ProhibitAction;
                            loosenAction.SetFinishCondition = CharacterDefineData.Instance.Manager.GameEventEditorLoosenActionData.GetPropertyByKeyName(actionType).FinishCondition;
                            gameEvent.AddAction(loosenAction);
                            next = loosenAction.StartNextActionID;

                            break;
                        }


                    // InitTroops actions are not added to an event. InitEventAttackTroops builds
                    // and runs that kind of action on its own.
                    case (int)EventActionType.InitTroops:
                        break;
                }
            }

            //将每一个事件添加到事件管理器里
            EventList.Add(gameEvent);
        }

        // After the rebuild, every tutorial view is hidden if the view manager exists.
        if (GameEventViewManage.Instance)
        {
            GameEventViewManage.Instance.AllHide(true);
        }
    }

    /// <summary>
    /// 初始教学部队
    /// </summary>
    public void InitEventAttackTroops()
    {
        Debug.Log("InitEventAttackTroops");
        // Builds the tutorial troop action from fixed config row 9999 and runs it at once, without
        // adding it to any event. _StartEventLevel stays true until Update finds a slot on a
        // nonzero action.
        int actionID = 9999;
        int actionType = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(actionID).ActionType;
        InitTroops initTroopsAction = new InitTroops();
        initTroopsAction.ActionID = actionID;
        initTroopsAction.SetActionType = actionType;
		initTroopsAction.SetTipTextID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(actionID).TipTextID;
        initTroopsAction.StartNextActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(actionID).StartNextAction;
        initTroopsAction.SaveActionID = CharacterDefineData.Instance.Manager.GameEventEditorActionData.GetPropertyByKeyName(actionID).SaveActionID;
        initTroopsAction.SetTroopsType = CharacterDefineData.Instance.Manager.GameEventEditorInitTroopsData.GetPropertyByKeyName(actionType).TroopsType;
        initTroopsAction.SetTroopsLV = CharacterDefineData.Instance.Manager.GameEventEditorInitTroopsData.GetPropertyByKeyName(actionType).TroopsLV;
        initTroopsAction.SetTroopsNumber = CharacterDefineData.Instance.Manager.GameEventEditorInitTroopsData.GetPropertyByKeyName(actionType).TroopsNumber;
        initTroopsAction.SetHeroType = CharacterDefineData.Instance.Manager.GameEventEditorInitTroopsData.GetPropertyByKeyName(actionType).HeroType;
        initTroopsAction.SetHeroLV = CharacterDefineData.Instance.Manager.GameEventEditorInitTroopsData.GetPropertyByKeyName(actionType).HeroLV;
        initTroopsAction.SetHeroSkillsNumber = CharacterDefineData.Instance.Manager.GameEventEditorInitTroopsData.GetPropertyByKeyName(actionType).HeroSkillsNumber;
        initTroopsAction.Run();
        _StartEventLevel = true;
    }

    public bool GetStartEventLevel 
    {
        get { return _StartEventLevel; }
    }
    
    /// <summary>
    /// 新手教学用，生成一个位置信息
    /// </summary>
    /// <param name="nums">位置信息的容器</param>
    public static Vector3 FloatToVector3(float[] nums)
    {
        // Three or more values map to x, y and z. Two values map to x and z with y set to 0, so
        // {4, 7} gives (4, 0, 7). Fewer values give Vector3.zero, and a null array throws.
        if (nums.Length >= 3)
        {
            return new Vector3(nums[0], nums[1], nums[2]);
        }
        else if (nums.Length >= 2)
        {
            return new Vector3(nums[0], 0, nums[1]);
        }
        return Vector3.zero;
    }
    /// <summary>
    /// 初始化事件，根据TriggersEvent初始化事件
    /// </summary>
    public void InitiativeEvent()
    {
        // Nothing starts once the finished state has been saved.
        if (_isFinshEventSave)
        {
            return;
        }

        // On a first game with help on and nothing running, the first event whose start condition
        // is Initiative starts and first-play is cleared. In every other case the method falls
        // through to LoadEventRun to resume a save.
        if (_FristPlayGame && ConfigManager.Instance.DebugGameEventHelp && !_isRun)
        {
            for (int i = 0; i < EventList.Count; i++)
            {
                //如果是刚开始存储存储事件的一些初始状态
                if (EventList[i].EventStart == AutoGenerate.Type.EventStartCondition.Initiative)
                {
                    SetEventIndex(EventList[i].EventID, EventList[i]);
                    _FristPlayGame = false;
                    _isRun = true;
                    NativeBridges.LogEvent(UserLogEventDefine.TUTORIAL_START);
					EventState.Instance.SetIsShowAttackHelp = false;
                    return;
                }
            }
        }

        LoadEventRun();
    }

    /// <summary>
    /// 过初始关卡，如果是第一次玩，出现装备
    /// </summary>
    public void LevelConditionEvent(int eventID, int levelID)
    {
        // Restarts an event only while the attack map's equipment has not been received, the given
        // level has no stars yet, and the event ID is positive.
        if (StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).LevelEventIsGetEquip <= 0 && 
            StageLevelSaveData.Instance.GetStageLevelInfo(levelID).StarNumber <= 0 && eventID > 0)
        {
            for (int i = 0; i < EventList.Count; i++)
            {
                if (EventList[i].EventID == eventID)
                {
                    // All actions are recovered and the event is marked unfinished, so it replays
                    // from its start action. Each matching event is started in turn, so with
                    // duplicate IDs the last one ends up in slot 0.
                    int actionCount = EventList[i].GetActionList.Count;

                    for (int j = 0; j < actionCount; j++)
                    {
                        EventList[i].GetActionList[j].RecoveryAction();
                    }
                    
                    EventList[i].SetIsEventFinish = false;

                    SetEventIndex(EventList[i].EventID, EventList[i]);
                    _isRun = true;
                }
            }
        }
    }
    public bool GetIsStageLevelEquip
    {
        get 
        {
            // True only when the attack map's equipment has not been received and the configured
            // events include the stage-level event ID.
            if (StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).LevelEventIsGetEquip <= 0)
            {
                for (int i = 0; i < EventList.Count; i++)
                {
                    if (EventList[i].EventID == LevelStageConfig.StageLevelEventID)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
    }
    public void SetStageLevelGetEquipment(string one, string two, string three)
    {
        // All three slots are reset to 0 first, so a call made after the equipment was received
        // leaves them empty.
        for (int i = _stageLevelinfos.Length - 1; i >= 0; i--)
        {
            _stageLevelinfos[i] = (EquipName)0;
        }

        if (StageLevelSaveData.Instance.GetStageLevelInfo(LevelStageConfig.AttackMapID).LevelEventIsGetEquip > 0)
        {
            return;
        }

        //第一场战斗完后，根据服务器端发回的装备信息，保存本地和，设置环境
        if (one != null && !one.Equals("null"))
        {
            // A null or literal "null" name leaves its slot at 0. A name that is not in EquipName
            // makes Enum.Parse throw.
            EquipName equipname = (EquipName)Enum.Parse(typeof(EquipName), one);
            _stageLevelinfos[0] = equipname;
        }

        if (two != null && !two.Equals("null"))
        {
            EquipName equipname = (EquipName)Enum.Parse(typeof(EquipName), two);
            _stageLevelinfos[1] = equipname;
        }

        if (three != null && !three.Equals("null"))
        {
            EquipName equipname = (EquipName)Enum.Parse(typeof(EquipName), three);
            _stageLevelinfos[2] = equipname;
        }
    }

    public EquipName[] GetStageLevelinfos
    {
        get { return _stageLevelinfos; }
    }
    /// <summary>
    /// 设置事件的Index
    /// </summary>
    /// <param name="index">事件</param>
    public bool SetEventIndex(int index,GameEvent gameEvent)
    {
        // The loop body runs once, for slot 0, and returns true.
        for (int i = 0; i < 1; i++)
        {
            EventIndexArray[i] = index;
            EventRingArray[i] = gameEvent;
            // An event with no actions keeps the slot's previous action IDs and only logs a
            // warning, although the slot now points at the new event.
            if (EventRingArray[i].GetActionList.Count>0)
            {
                // Starts at the first action added. Init adds actions in chain order, so this is
                // the event's start action.
                ActionIndexArray[i] = EventRingArray[i].GetActionList[0].ActionID;
                ActionSaveIndexArray[i] = EventRingArray[i].GetActionList[0].SaveActionID;
                _LastSaveActionID = ActionSaveIndexArray[i];
                IsActivation = true;
            }
            else
            {
                DebugLog.LogWarning("EventRingArray["+i+"] not have action!!!!"); 
            }
            // Event 1 starting at action 1 flags the card event for the next Update.
            if (index == 1 && ActionIndexArray[i] == 1)
            {
                CardEventPlay = true;
            }
            return true; 
        }
        return false;
    }

    public bool SelectBuildingIsEventBuilding()
    {
        // Returns true when no slot is on an unfinished operation action, leaving selection
        // unrestricted. Otherwise the first such slot decides: true only when the selected
        // building is the event's building and the current tip button is not an interface menu
        // button.
        if (EventRingArray != null)
        {
            for (int i = 0; i < EventRingArray.Length; i++)
            {
                if (EventRingArray[i] != null && !EventRingArray[i].IsEventFinish && !EventRingArray[i].GetAction(ActionIndexArray[i]).GetRunFinish &&
                    EventRingArray[i].GetAction(ActionIndexArray[i]).GetActionType / 100000 == (int)EventActionType.operation)
                {
                    OperationAction operationAction = EventRingArray[i].GetAction(ActionIndexArray[i]) as OperationAction;
                    bool result = operationAction.IsSelectEventBuilding();
                    if (result)
                    {
                        result = !operationAction.IsInterFaceMenuTipButton();
                    }
                    return result;
                }
            }
        }
        
        return true;
    }
    public void FuncToolBarDeActive()
    {
        // Hides the building function toolbar on the ViewInterface view.
        ViewInterface viewInterface = UIManager.Instance.GetViewByType(typeof(ViewInterface)) as ViewInterface;
        viewInterface.buildingFuncToolBar.DeActive();
    }
        public void BuildingGoldMineAddGold()
    {
        // Only the first gold mine found is touched. It is restored if damaged and then given 500
        // gold.
        List<BuildingBase> listBuildingBase = new List<BuildingBase>();
        Level.Instance.PlayerRole.GetAllBuilding(listBuildingBase);
        foreach (BuildingBase item in listBuildingBase)
        {
            if (item.BuildingType == (int)AutoGenerate.Type.BuildingType.GoldMine)
            {
                BuildingGoldMine goldMine = item as BuildingGoldMine;
                if (goldMine.Hp < goldMine.HpMax)
                {
                    goldMine.FlashRecovery();
                }
                goldMine.AddGold(500);
                return;
            }
        }
    }

        public void BuildingEnergyAddMana()
    {
        // Only the first mana source found is touched. It is restored if damaged and then given
        // 500 mana.
        List<BuildingBase> listBuildingBase = new List<BuildingBase>();
        Level.Instance.PlayerRole.GetAllBuilding(listBuildingBase);
        foreach (BuildingBase item in listBuildingBase)
        {
            if (item.BuildingType == (int)AutoGenerate.Type.BuildingType.ManaSource)
            {
                BuildingManaSource manaSource = item as BuildingManaSource;
                if (manaSource.Hp < manaSource.HpMax)
                {
                    manaSource.FlashRecovery();
                }
                manaSource.AddMana(500);
                return;
            }
        }
    }

    public void CancelSelectBuilding()
    {
        // Pulls down the selected building, if there is one, releasing the selection the tutorial
        // held.
        if (Level.Instance.PlayerRole != null && Level.Instance.PlayerRole.CurSelBuilding() != null)
        {
            Level.Instance.PlayerRole.CurSelBuilding().OnPullDown(false);
        }
    }
    /// <summary>
    /// 进入攻击，如果不是战斗结束状态，跳转到战斗结束状态
    /// </summary>
    public void EventAttackSwitchStage()
    {
        // Fast-forwards the running event when an attack starts. Each current action that is not a
        // scene-switch operation is marked finished and advanced as Update advances it, with
        // _LastSaveActionID following along. The method then calls itself to check the new action,
        // and stops as soon as a scene-switch operation is current.
        bool loop = true;
        if (EventRingArray != null && IsActivation)
        {
            for (int i = 0; i < EventRingArray.Length; i++)
            {
                if (EventRingArray[i] != null && EventRingArray[i].IsEventFinish == false)
                {
                    
                    if (EventRingArray[i].GetAction(ActionIndexArray[i]).GetActionType / 100000 == (int)EventActionType.operation)
                    {
                        OperationAction operationAction = EventRingArray[i].GetAction(ActionIndexArray[i]) as OperationAction;
                        //没进入按钮生产等待完成
                        if (operationAction.GetCompleteConditions == CompleteConditionsType.SwitchStage)
                        {
                            loop = false;
                            return;
                        }
                    }

                    if (loop)
                    {
                        // No action is run here; only the finished flag, the menus and the indices
                        // move.
                        EventRingArray[i].GetAction(ActionIndexArray[i]).SetRunFinish = true;
                        EventRingArray[i].GetAction(ActionIndexArray[i]).ReinstateActionMenu(EventRingArray[i].GetAction(EventRingArray[i].GetAction(ActionIndexArray[i]).StartNextActionID).GetActionType);
                        ActionLastIndexArray[i] = ActionIndexArray[i];
                        ActionIndexArray[i] = EventRingArray[i].GetAction(ActionIndexArray[i]).StartNextActionID;
                        ActionSaveIndexArray[i] = EventRingArray[i].GetAction(ActionIndexArray[i]).SaveActionID;
                        EventRingArray[i].GetAction(ActionIndexArray[i]).SetActionMenu();
                        _LastSaveActionID = ActionSaveIndexArray[i];
                        EventAttackSwitchStage();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 完成事件后，请求存储当前的数据
    /// </summary>
    /// <param name="Skip">跳过引导吗</param>
    public void FinishEventSave(bool Skip = false)
    {
        // Sends a finished-tutorial record with event 1, action 1 and finish -1. With DebugEvent
        // on it runs only when Skip is true. Only a call without Skip sets _isFinshEventSave.
        if (ConfigManager.Instance.DebugEvent && !Skip)
        {
            return;
        }
        
        Debug.Log("FinishEventSave to player:" + MapDataCollection.PlayerId);
        // A player ID of 0 only logs a warning; the record is still sent.
        if (MapDataCollection.PlayerId != 0)
        {

        }
        else
        {
            Debug.LogWarning("SaveEventData   false ----------------" );
        }

        
        //如果已经完成教学（主城教学，攻击教学），退出并发存档
        //保存事件状态,先保存
        Message.CgPlayerEventRecord msgEvent = new Message.CgPlayerEventRecord();
        msgEvent.PlayerId  = MapDataCollection.PlayerId;
        msgEvent.CurrentEvent = new Message.EventMacro();
        msgEvent.CurrentEvent.FristPlayGame = 1;
        msgEvent.CurrentEvent.EventID = 1;
        msgEvent.CurrentEvent.ActionID = 1;
		msgEvent.CurrentEvent.FinishEvent = -1;
        

        // Map data is marked clean and pending changesets and messages are flushed before the
        // record is sent at once.
        RecordManager.Instance().CurrentMapData.SetAllDataNotDirty();
        MapChangesetCollection.Instance().Flush2();
        NetMessageCenter.Instance.Flush();

        NetMessageCenter.Instance.SendMessageImmediately(msgEvent);
        if (!Skip)
        {
            _isFinshEventSave = true;
        }
    }

    public HeroInfo SetHeroInfo
    {
        set { _heroInfo = value; }
    }

    public HeroInfo GetHeroInfo
    {
        get { return _heroInfo; }
    }

    /// <summary>
    /// The setter stores the caller's list itself, so later changes the caller makes to that list
    /// show through the getter.
    /// </summary>
    private List<DropedTroopInfo> soliderList = new List<DropedTroopInfo>();

    public List<DropedTroopInfo> SetSoliderList
    {
        set 
        { 
			soliderList = value; 
		}
    }

    public List<DropedTroopInfo> GetSoliderList
    {
        get { return soliderList; }
    }

    public bool IsLoadTeachingAttackInfo
    {
        get 
        {
            // Reading this property runs a full Update first, so it can advance the tutorial and
            // trigger saves as a side effect.
            this.Update();
            return EventState.Instance.GetIsLoadTeachingAttackInfo;
        }
    }

    /// <summary>
    /// 建造面板点击存储整个事件数据
    /// </summary>
    public void SaveBuildingCginfo()
    {
        // Queues the home snapshot only while an unfinished tutorial runs in Home mode. The
        // snapshot is built only when missing, so later calls resend the stored one until
        // SaveCginfo runs again.
        if (GetEventRun && !_isFinshEventSave &&  Level.Instance != null && Level.Instance.gameScene != null && Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Home)
        {
            if (GetCgInfo == null)
            {
                SaveCginfo();
            }
            Message.CgAllInfo cginfo = GetCgInfo;
            NetMessageCenter.Instance.AddMessage(cginfo);
        }
    }

    private void EventFinishAttackEnd()
    {
        // Acts only in Attack mode, passing the end-battle button to HideOtherButton.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            EventButtonManage.Instance.HideOtherButton(AutoGenerate.Type.TipButtonType.BtnEndBattle, true);
        }
    }

    /// <summary>
    /// 跳过教学开始游戏
    /// </summary>
    public void StarGameSkipEvent(int num)
    {
        // Skipping works only while a tutorial runs. Slot 0 and the save points are reset, both
        // tutorial debug flags turned off, EventState cleared and the nickname popup queued.
        if (!_isRun)
        {
            return;
        }
        _isRun = false;
        EventIndexArray[0] = 0;
        ActionIndexArray[0] = 0;
        ActionIndexArray[0] = 0;
        ActionSaveIndexArray[0] = 0;
        _LastSaveActionID = 1;
        EventRingArray[0] = null;
        // IsActivation false does not call Init here, because _isRun is already false.
        IsActivation = false;
        ConfigManager.Instance.DebugGameEventHelp = false;
        ConfigManager.Instance.DebugEvent = false;
        _StartEventLevel = false;
        EventState.Clear();
        PopFristPlayName = true;
        // A Swordman hero is summoned free, with argument 2, when the player has none.
        if (!Level.Instance.PlayerRole.GetHeroSummonManager().ExistHero(HeroName.Swordman))
        {
            Level.Instance.PlayerRole.GetHeroSummonManager().SummonHeroFree(HeroName.Swordman, 2);
        }
                
        RecordManager.Instance().CurrentMapData.SetAllDataNotDirty();
        
        Message.CgSkipTutorial  skipEvent= Message.MessageFactory.NewMessage(MessageID.CgSkipTutorialID) as Message.CgSkipTutorial;
        skipEvent.PlayerId = MapDataCollection.PlayerId;
        // The loading animation plays while the skip message waits for its response, and
        // DelSkilpResult returns home only on result 0.
        LoadManager.Instance.PlayLoadingAnim();
        MsgTools.Instance.SendMsgAndWaitResponse(skipEvent, DelSkilpResult);
    }

    private void DelSkilpResult(int r)
    {
        if (r == 0)
        {
            Level.OnBackHome();
        }
    }

	/// <summary>
	/// 判断是不是第一次执行事件,攻击开始的时候用
	/// </summary>
	public bool EventFirstAction()
	{
		// True only while running with slot 0 on action ID 1.
		if (GetEventRun && ActionIndexArray != null && ActionIndexArray.Length > 0 && ActionIndexArray[0] == 1)
		{
			return true;
		}
		return false;
	}
}
