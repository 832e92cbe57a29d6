using UnityEngine;
using System;
using System.Collections.Generic;
using AutoGenerate.Type;
using AutoGenerate.Data;

/// <summary>
/// 兵营
/// </summary>
internal class BuildingBarracks : BuildingBase
{
    /// <summary>
    /// Troop types in training order; index 0 is the type being trained. At most four distinct
    /// types, each at most once, kept parallel to _producingNum.
    /// </summary>
    private readonly List<int> _producingQueue = new List<int>();

    /// <summary>
    /// Count of units still queued for the type at the same index of _producingQueue. Every removal
    /// from one list must remove the same index from the other.
    /// </summary>
    private readonly EncryptedList<int> _producingNum = new EncryptedList<int>();

    /// <summary>
    /// Finished units waiting for camp space; they are handed to the camps and then cleared in
    /// PruduceSolider.
    /// </summary>
    private readonly List<int> _producedList = new List<int>();

    /// <summary>
    /// 即将开始训练的部队类型（因钱不够而被暂存）
    /// </summary>
    private int _producingSoldierType;

    /// <summary>
    /// Total housing space of every queued unit, checked against the level's QueueLength. StartWork
    /// rebuilds it from the queue after loading.
    /// </summary>
    private int _nowLength;

    /// <summary>
    /// 新建时值为-1
    /// </summary>
    private byte[] _leftTimeBytes;

    /// <summary>
    /// False both when idle and when paused because the camps cannot take the next unit.
    /// _producingSoldierType tells the two apart.
    /// </summary>
    private bool _isProducing;

    private bool isCrystalFinish;

    /// <summary>
    /// Time of the last countdown step, in the seconds returned by
    /// TimerManager.GetSecondFromTodayDateTime. The next TimeCheck advances training by the time
    /// elapsed since then.
    /// </summary>
    private long _lastCheckedTime;

    private float _speededTime;

    private int _costCrystals;


    private ItemProgressBar _trainingProgressBar;

    protected ItemLabel _emptyStatus;
    private bool _showStatus;

    /// <summary>
    /// Copies used only by the camp-full simulation (ResetForCheckClampFull, SimToTime). Stepping
    /// them never changes the real queue.
    /// </summary>
    private List<int> _producingQueueForClampCheck;
    private List<int> _producingNumForClampCheck;
    private int _nextTroopTimeForClampCheck;
    private int _currentLeftSpaceInClampForClampCheck;
    private bool _isProducingForClampCheck;
    private int _producingSoldierTypeForClampCheck;

    public BuildingBarracks(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize,
        int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
        _nowLength = 0;
        _leftTime = -1;
        _isProducing = false;
        _producingSoldierType = -1;
        isCrystalFinish = false;
    }

    #region 可存储数值属性

    //本来这个值初始化是-1，但是需求上不要求序列化，故直接用byte[]来搞
    private int _leftTime
    {
        get
        {
            if (_leftTimeBytes == null)
            {
                return -1;
            }
            // Stored as bytes through BufferBite, so the getter decodes the value on every read. A
            // null buffer stands for -1, meaning no unit has a countdown yet.
            return _leftTimeBytes.DebiteInt();

        }
        set { _leftTimeBytes = BufferBite.Bite(value); }
    }

    #endregion

    #region 可能会改为私有的函数

    /// <summary>
    /// 判断部队能否生产
    /// </summary>
    /// <param name="soldierType"></param>
    /// <returns></returns>
    public bool CheckSoldier(int soldierType)
    {
        int needBarracksLevel =
            CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                (TroopName) soldierType).BarracksLevelRequired;
        // The unit can be trained when the barracks level is at or above the level its troop
        // settings require.
        if (needBarracksLevel <= BuildingLevel)
            return true;
        return false;
    }

    #endregion

    #region 对外提供的功能函数

    /// <summary>
    /// Writes the whole queue state into this building's producing record, and creates and
    /// registers the record the first time. The changed flags are set after the write.
    /// </summary>
    private void SyncRecord()
    {
        RecordBase baseRecord = RecordManager.Instance().CurrentMapData.GetRecordByType(
            Record.RecordType.RecordTroopProducing, id);
        Record.RecordTroopProducing record;
        if (baseRecord == null)
        {
            record = new Record.RecordTroopProducing();
            RecordManager.Instance().CurrentMapData.troopProducingRecords.Add(record);
        }
        else
        {
            record = baseRecord as Record.RecordTroopProducing;
        }
        if (record == null)
            return;
        WriteFuncRecord(record);
        record.SetProducingQueueChanged();
        record.SetProducingNumChanged();

    }

    /// <summary>
    /// 添加一个队列
    /// </summary>
    /// <param name="soldierType"></param>
    public bool AddSoldier(int soldierType)
    {
        // Refuses a new request while an earlier purchase is still waiting to call back into
        // DelAddSoldier, so _waitAddSoldierType is never overwritten.
        if (_role.ResourceManager.IsWaitBought(DelAddSoldier))
            return false;
        TroopData troopData = _role.ResearchCenterManager.GetTroopData(soldierType);
        if (troopData == null) return false;

        if (!CheckSoldier(soldierType)) return false;

        int housingSpace =
            CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                (TroopName) soldierType).HousingSpace;

        bool add = false;

        // Only checks here. The unit is added in DelAddSoldier once the cost is paid, and capacity
        // and the four-type limit are checked again there.
        if ((housingSpace + _nowLength) <= GetPropertyData(BuildingLevel).QueueLength)
        {
            // An existing type can always take another unit; a new type needs a free slot among
            // the four.
            if ((_producingQueue.Contains(soldierType)) || (!_producingQueue.Contains(soldierType) && _producingQueue.Count < 4))
            {
                add = true;
                _waitAddSoldierType = soldierType;
                // ManaCost with a callback: DelAddSoldier runs only after the cost succeeds, so
                // nothing is queued if payment fails.
                _role.ResourceManager.ManaCost(troopData.TrainingCost, true, DelAddSoldier);
            }
        }

        return add;
    }

    private int _waitAddSoldierType = -1;
    /// <summary>
    /// 资源购买成功后添加 部队
    /// </summary>
    public void DelAddSoldier()
    {
        // -1 means no pending request; the field is reset to -1 once every call has finished.
        if (_waitAddSoldierType <= 0)
        {
            return;
        }
        int housingSpace =
            CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                (TroopName) _waitAddSoldierType).HousingSpace;
        if ((housingSpace + _nowLength) <= GetPropertyData(BuildingLevel).QueueLength)
        {
            if (_producingQueue.Contains(_waitAddSoldierType))
            {
                int index =
                    _producingQueue.FindIndex(
                        delegate(int tmp) { return tmp == _waitAddSoldierType; });

                _producingNum[index]++;
            }
            else if (_producingQueue.Count < 4)
            {
                _producingQueue.Add(_waitAddSoldierType);
                _producingNum.Add(1);
            }
            else
            {
                return;
            }

            // The queue was empty, so this unit starts at once. StartProducing runs before
            // _nowLength grows, and the type is already at index 0.
            if (_nowLength == 0)
            {
                StartProducing();
            }

            // Example: a queue using 18 with QueueLength 20 accepts a unit of space 2 (18+2<=20)
            // but not one of space 3.
            _nowLength += housingSpace;

            SyncRecord();

            MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.AddTroopInQueue, this));
        }
        _waitAddSoldierType = -1;
    }

    /// <summary>
    /// 移除一个队列
    /// </summary>
    /// <param name="soldierType"></param>
    public bool RemoveSoldier(int soldierType)
    {
        if (_producingQueue.Contains(soldierType))
        {
            int index =
                _producingQueue.FindIndex(
                    delegate(int tmp) { return tmp == soldierType; });

            // The last unit of the type in training cannot be cancelled here;
            // RemoveProducingSoldier handles that case.
            if (index == 0 && _producingNum[0] == 1) //正在训练的一个不允许全部取消,比如说正在训练2个兵种A，3个兵种B，不允许队列只剩下兵种B
                return false;

            TroopData troopData = _role.ResearchCenterManager.GetTroopData(soldierType);
            if (troopData != null)
            {
                // Cancelling refunds the full training cost, even for a unit that is part way
                // through training.
                _role.ResourceManager.AddMana(troopData.TrainingCost);
            }

            if (_producingNum[index] > 1)
            {
                _producingNum[index]--;
            }
            else
            {
                _producingQueue.Remove(soldierType);
                _producingNum.RemoveAt(index);
            }

            // The space is released in both branches, since one unit left the queue either way.
            _nowLength -=
                CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                    (TroopName) soldierType).HousingSpace;

            SyncRecord();

            MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.RemoveTroopFromQueue, this));

            return true;
        }

        return false;
    }

    /// <summary>
    /// 移除正在训练的一个队列
    /// </summary>
    public bool RemoveProducingSoldier()
    {
        if (_producingQueue.Count > 0)
        {
            bool changeQueue = false;

            TroopData troopData = _role.ResearchCenterManager.GetTroopData(_producingQueue[0]);
            if (troopData != null)
            {
                _role.ResourceManager.AddMana(troopData.TrainingCost);
            }

            if (_producingNum[0] > 1)
            {
                _producingNum[0]--;
            }
            else
            {
                _producingQueue.RemoveAt(0);
                _producingNum.RemoveAt(0);
                changeQueue = true;
            }

            // The space uses _producingSoldierType, which is expected to equal the front type
            // removed above.
            _nowLength -=
                CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                    (TroopName) _producingSoldierType).HousingSpace;
            if (_producingQueue.Count > 0)
            {
                _producingSoldierType = _producingQueue[0];
                _lastCheckedTime = TimerManager.GetSecondFromTodayDateTime();
                if (!CheckProduce(_producingSoldierType))
                {
                    PauseProducingWhenFinishedLast();
                }

                if (changeQueue)
                {
                    // The new front type gets a fresh full training time; -1 makes StartProducing
                    // load it.
                    _leftTime = -1;
                    StartProducing();
                }
            }
            else
            {
                _producingSoldierType = -1;
                _leftTime = -1;
                ChangeProducing(false);
            }


            SyncRecord();

            MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.RemoveTrainingTroop, this));

            return true;
        }

        return false;
    }

    private void ChangeProducing(bool value)
    {
        _isProducing = value;
    }

    /// <summary>
    /// 开始
    /// </summary>
    private bool StartProducing()
    {
        ChangeProducing(true); //意味着花费了相应的 
        if (_producingQueue.Count > 0)
        {
            _producingSoldierType = _producingQueue[0];
            // -1 means no countdown has begun. A countdown kept from a save or a pause resumes
            // instead of restarting.
            if (_leftTime == -1)
            {
                _leftTime = TrainingTime(_producingSoldierType);
            }
            _lastCheckedTime = TimerManager.GetSecondFromTodayDateTime();
            // If the camps cannot house the front unit, training pauses right after starting;
            // Update starts it again once there is room.
            if (!CheckProduce(_producingSoldierType))
            {
                PauseProducingWhenFinishedLast();
            }

            MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.StartProduce, this));
            return true;
        }
        return false;
    }

    public int TrainingTime(int producingSoldierType)
    {
        return
            CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                (TroopName) producingSoldierType).TrainingTime;
    }

    /// <summary>
    /// With checkList, units finished but not yet handed to the camps are counted as taking space
    /// as well.
    /// </summary>
    private bool CheckProduce(int soliderType, bool checkList = false)
    {
        if (!checkList)
        {
            return _role.CampManager.CheckSoldier(soliderType);
        }
        else
        {
            return _role.CampManager.CheckSoldier(_producedList, soliderType);
        }
    }

    private void PauseProducingWhenFinishedLast()
    {
        ChangeProducing(false); //意味着花费了相应的
        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.PauseProducing, this));
    }

    /// <summary>
    /// Seconds until the queue finishes or the camps fill, whichever comes first. Example: camps
    /// have 5 space free, the unit in training takes 1 with 30s left, and three more of space 2
    /// take 20s each. The in-training unit brings the total to 30s and leaves 4 free. The other
    /// three need 6, so the last one is dropped: 30+40 = 70s.
    /// </summary>
    public int TotalLeftTrainingTime()
    {
        int totalTime = 0;   //返回值（秒数）
        int currentLeftSpace = this.Role.CampManager.GetMaxHouseSpace() - this.Role.CampManager.GetUsedHouseSpace();   //兵营“剩余空间+现有兵剩余空间”=兵营可容纳的兵的数量（单位：个）

        //遍历可训练兵的列表，完成计算
        for (int i = 0; i < _producingQueue.Count; i++)
        {
            int troopType = _producingQueue[i];   //获取兵种类型
            int troopNum = _producingNum[i];   //获取需训练兵的数量

            //首先对正在训练中的士兵进行计算
            if (i == 0 && troopType == _producingSoldierType)
            {
                currentLeftSpace -= CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)troopType).HousingSpace;
                // The in-training unit counts only its remaining _leftTime, not its full training
                // time.
                if (currentLeftSpace >= 0)
                {
                    totalTime += _leftTime;
                    troopNum -= 1;    //已经开始训练了一个
                }                
                else    //如果训练第一个兵都不够时间，则为兵营剩余时间
                    return totalTime;
            }

            //如果要训练多种兵，则在此将全部兵计算
            if (troopNum > 0)
            {
                currentLeftSpace -= CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)troopType).HousingSpace * troopNum;    //更改兵营剩余兵力空间
                totalTime += TrainingTime(troopType) * troopNum;
                if (currentLeftSpace < 0)   //如果兵训练完了，而剩余兵营空间时间到，则需判断只能训练几个兵，并减掉多余的兵的训练时间
                {
                    // Removes units from the end of this type one by one until the space is no
                    // longer overdrawn.
                    for (int j = 0; j < troopNum; j++)
                    {
                        currentLeftSpace += CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)troopType).HousingSpace;    //加上一个兵的space即为多出的兵的空间
                        totalTime -= TrainingTime(troopType); 
                        if (currentLeftSpace >= 0)
                            return totalTime;
                    }                    
                }                 
            }
        }

        return totalTime;
    }


    /// <summary>
    /// Advances training by the seconds since _lastCheckedTime. One long gap, such as time spent
    /// offline, can finish several units in one pass. Each finished unit goes to _producedList.
    /// login releases them to the camps right away.
    /// </summary>
    private void TimeCheck(long nowTime, bool login = false)
    {
        if (_producingSoldierType < 0)
        {
            _lastCheckedTime = nowTime;
            return;
        }
        if (_isProducing)
        {
            // When the camps are full, no time is counted. _lastCheckedTime still moves forward,
            // so time spent paused is lost and never caught up.
            if (!CheckProduce(_producingSoldierType))
            {
                PauseProducingWhenFinishedLast();
                _lastCheckedTime = nowTime;
                return;
            }
            long time = nowTime - _lastCheckedTime;
            _lastCheckedTime = nowTime;
            bool success = false;
            while (time > 0 && _isProducing)
            {
                // The elapsed time is shorter than what is left on the current unit: the countdown
                // is reduced and the loop stops.
                if ((time - _leftTime) < 0)
                {
                    _leftTime -= (int) time;
                    time = 0;
                }
                else
                {
                    // The leftover seconds carry over to the next unit. Example: with 50s elapsed
                    // and 20s left, the unit finishes and 30s are applied to the next one.
                    time -= _leftTime;
                    _producedList.Add(_producingSoldierType);
                    success = true;
                    int index =
                        _producingQueue.FindIndex(
                            delegate(int tmp) { return tmp == _producingSoldierType; });
                    if (_producingNum[index] > 1)
                    {
                        _producingNum[index]--;
                    }
                    else
                    {
                        _producingQueue.Remove(_producingSoldierType);
                        _producingNum.RemoveAt(index);
                    }
                    _nowLength -=
                        CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                            (TroopName) _producingSoldierType).HousingSpace;
                    if (_producingQueue.Count > 0)
                    {
                        _producingSoldierType = _producingQueue[0];
                        _leftTime =
                            CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                                (TroopName) _producingSoldierType).TrainingTime;
                        // Counts the units already finished but not released, so training pauses
                        // as soon as those units alone would fill the camps.
                        if (!CheckProduce(_producingSoldierType, true))
                        {
                            PauseProducingWhenFinishedLast();
                        }
                    }
                    else
                    {
                        ChangeProducing(false);
                        _leftTime = -1;
                        time = 0;
                        _producingSoldierType = -1;
                    }
                }

                // Saves after each step of the loop, so an interruption part way through keeps the
                // units already finished.
                SyncRecord();
            }
            if (success)
            {
                MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Produced, this));
            }
            if (login)
            {
                PruduceSolider();
            }
        }
        else
        {
            _lastCheckedTime = nowTime;
        }
    }

    private void PruduceSolider()
    {
        if (_producedList.Count > 0)
        {
            _role.CampManager.AddSoldier(_producedList, DoorPosition);
            _producedList.Clear();
            if (isCrystalFinish)
            {
                isCrystalFinish = false;
            }
        }
    }

    public void SpeedTraining(float time, int costCrystals)
    {
        isCrystalFinish = true;
        _speededTime = time;
        _costCrystals = costCrystals;

        ResourceManager.costCrystalsContex.costEventType = Message.RecordMessageEncoder.CostCrystalsEventType.speedupTrain;
        _role.ResourceManager.CrystalCost(costCrystals, DelOnSpeedTraining);
    }

    private void DelOnSpeedTraining()
    {
        //用户log
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Build && Level.Instance.PlayerRole == _role)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["SaveTime"] = _speededTime.ToString();
            param["Cost"] = _costCrystals.ToString();
            NativeBridges.LogEventWithParam(UserLogEventDefine.SPEED_UNIT, param);
        }
        // Moves the last check back by the seconds bought, so the next TimeCheck counts them as if
        // they had passed.
        _lastCheckedTime -= (int)_speededTime;
        long nowTime = TimerManager.GetSecondFromTodayDateTime();
        if (nowTime > _lastCheckedTime)
        {
            TimeCheck(nowTime, false);
            PruduceSolider();
        }
        UIManager.Instance.GotoView(Level.Instance.interfaceView, false);
        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
            Localization.instance.Get("HINT_CLIENT_TROOP_TRAINING"), Color.white, false, 0.0f);
    }

    #endregion

    #region 升级

    protected override void UpgradeLevel(int nextLevel)
    {
        base.UpgradeLevel(nextLevel);
    }

    #endregion

    #region 建筑状态

    /// <summary>
    /// Shown only in build and view modes. The bar is made once from the pool, then refilled every
    /// frame.
    /// </summary>
    protected void ShowTrainingProgressBar(int totalTime, int leftTime)
    {
        //部队训练不是距离完成20秒内才出现
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Build && Level.Instance.gameScene.GameMode != SceneBase.GameModeType.View)
        {
            return;
        }
        if (_topHintManager == null)
            return;
        if (_trainingProgressBar == null)
        {
            GameObject obj = ObjectPoolManager.Instance.CreateObject("ui/TrainingProgressBar");
            obj.name = ((BuildingType) _buildingType) + "_trainingProgressBar";
            _trainingProgressBar = obj.GetComponent<ItemProgressBar>();
            Level.Instance.AttachGameUI(_trainingProgressBar.transform);
            _topHintManager.Add(obj, TopHintType.ProcessBar, 4.8f);
            _topHintManager.Sort();
        }
        _topHintManager.Show(TopHintType.ProcessBar);
        _trainingProgressBar.FillData(string.Empty,
            ((TroopName) _producingSoldierType) + "Icon",
            totalTime, leftTime, ItemProgressBar.ProgressType.Time, ItemProgressBar.TextSuffixFormat.Current, false);
        _topHintManager.RePosition();
        _trainingProgressBar.transform.localScale = Vector3.one;
    }

    protected void HideTrainingProgressBar()
    {
        if (_topHintManager == null)
            return;
        if (_trainingProgressBar == null)
            return;
        _topHintManager.Remove(_trainingProgressBar.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/TrainingProgressBar", _trainingProgressBar.gameObject);
        _trainingProgressBar = null;
    }

    protected override void Update()
    {
        //是否需要去检查时间
        if (BuildingLevel > 0 && !IsRepairing() && !IsUpgrading())
        {
            long timeNow = TimerManager.GetSecondFromTodayDateTime();
            // Skipped while the event flag is set, so time piles up and is counted in one step
            // once the flag clears.
            if (timeNow > _lastCheckedTime && ! EventManage.Instance.GetEventRun)
            {
                TimeCheck(timeNow);
            }

            if (!IsUpgrading())
            {
    			    if (_isProducing)
    			    {
    			        ShowTrainingProgressBar(TrainingTime(_producingSoldierType), _leftTime);
    			    }
    			    else
    			    {
    				    HideTrainingProgressBar();
    			    }			
            }
			
            // Releases finished units every frame; afterwards a paused queue restarts if the camps
            // now have room.
            PruduceSolider();
            //是否开始
            if (! _isProducing && _producingSoldierType != -1 && CheckProduce(_producingSoldierType))
            {
                //出師
                StartProducing();
            }
        }
        else
        {
            // The bool cast uses Unity's own null check, which also catches a bar object that has
            // been destroyed.
            if ((bool)_trainingProgressBar)
            {
                HideTrainingProgressBar();
            }
        }
        base.Update();
    }

    protected override void SubUpdate()
    {
        base.SubUpdate();
        // The idle hint shows only when nothing is being trained, the camps still have room, and
        // the building is neither selected nor upgrading.
        if (!_isSelected && _producingSoldierType == -1 && _role.CampManager.GetLeftHouseSpace() > 0 && !IsUpgrading())
        {
            ShowEmpty();
        }
        else
        {
            HideEmpty();
        }
    }

    private void ShowEmpty()
    {
        if (_topHintManager == null)
            return;
        //必须在ShowEmpty或HideEmpty故意格开，采用统一状态可能会导致新加的状态（如_operateIsPreventedStatus）值没及时更新，会造成活跃的状态是不一定被RePosition到预期的效果
            if (_emptyStatus == null)
            {
                GameObject statusObj = ObjectPoolManager.Instance.CreateObject("ui/FullStatus");
                Level.Instance.AttachGameUI(statusObj.transform);
                _emptyStatus = statusObj.GetComponentInChildren<ItemLabel>();
                _emptyStatus.FillData(Localization.instance.Get("STATU_TRAINING"));
                _topHintManager.Add(statusObj, TopHintType.BuildingStatus, 4f);
                _topHintManager.Sort();
                _topHintManager.Show(TopHintType.BuildingStatus);
                _topHintManager.RePosition();
                _emptyStatus.transform.localScale = Vector3.one;
            }
            else
            {
                //嵌在Level.Instance.AttachGameUI的需要这个if判断
                if (_emptyStatus && !_emptyStatus.gameObject.activeSelf)
                {
                    _topHintManager.Show(TopHintType.BuildingStatus);
                    _topHintManager.RePosition();
                }
            }
    }

    private void HideEmpty()
    {
        //嵌在Level.Instance.AttachGameUI的需要这个if判断
        if (_emptyStatus && _emptyStatus.gameObject.activeSelf)
        {
            _topHintManager.Hide(TopHintType.BuildingStatus);
        }
    }

    #endregion

    #region 属性读取

    public List<int> ProducingQueue
    {
        get { return _producingQueue; }
    }

    public EncryptedList<int> ProducingNum
    {
        get { return _producingNum; }
    }

    public List<int> ProducedList
    {
        get { return _producedList; }
    }

    public int ProducingSoldierType
    {
        get { return _producingSoldierType; }
    }

    public int LengthNow
    {
        get { return _nowLength; }
    }

    public int TimeLeft
    {
        get { return _leftTime; }
    }

    public bool IsProducing
    {
        get { return _isProducing; }
    }

    #endregion

    #region 配置属性

    /// <summary>
    /// 升到下一级需要的大本营
    /// </summary>
    public override int UpgradeRequireMainLevel
    {
        get
        {
            return CharacterDefineData.Instance.Manager.BarracksPropertyData.GetPropertyByKeyName(BuildingLevel + 1).
                MainBuildingLv;
        }
    }

    public override int LevelMax
    {
        get { return CharacterDefineData.Instance.Manager.BarracksPropertyData.BarracksPropertyList.Count; }
    }

    /// <summary>
    /// 兵营的最大生命值
    /// </summary>
    override protected int GetHpMax
    {
        get
        {
            return
                CharacterDefineData.Instance.Manager.BarracksPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).
                    Hitpoints;
        }
    }

    /// <summary>
    /// 升级该建筑需要的金币
    /// </summary>
    override public int UpgradingCostGold
    {
        get { return 0; }
    }

    /// <summary>
    /// 升级该建筑需要的墨水
    /// </summary>
    override public int UpgradingCostMana
    {
        get { return CharacterDefineData.Instance.Manager.BarracksPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostMana; }
    }

    /// <summary>
    /// 升级该建筑需要的秒数
    /// </summary>
    override public int UpgradingTime
    {
        get
        {
            return
                CharacterDefineData.Instance.Manager.BarracksPropertyData.GetPropertyByKeyName(BuildingLevel + 1).
                    UpgradingTime;
        }
    }

    public BarracksProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.BarracksPropertyData.GetPropertyByKeyName(level);
    }

    /// <summary>
    /// 升级到此级所增加的经验，电官自判是否和双倍经验活动有关，对外提供调用该接口即可
    /// </summary>
    override public int EXP
    {
        get { return CharacterDefineData.Instance.Manager.BarracksPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp; }
    }


    public BarracksSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.BarracksSizePropertyData.GetPropertyByKeyName(level);
    }

    public override float ScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleX; }
    }

    public override float ScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleY; }
    }

    public override float ShadowScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX; }
    }

    public override float ShadowScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY; }
    }

    public override float ShadowPosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX; }
    }

    public override float ShadowPosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY; }
    }

    public override float ShadowPosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ; }
    }

    public override float PosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosX; }
    }

    public override float PosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosY; }
    }

    public override float PosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosZ; }
    }

    #endregion


    #region 读取和保存操作

    public override BuildingRecord CreateBuildingRecord()
    {
        return new RecordBuildingBarracks();
    }

    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);
        Record.RecordTroopProducing recordTroopProducing = record as Record.RecordTroopProducing;
        if (recordTroopProducing != null)
        {
            recordTroopProducing.producingQueue.Clear();
            foreach (int value in _producingQueue)
            {
                Record.RecordIntValue recordInt = new Record.RecordIntValue();
                recordInt.Value = value;
                recordTroopProducing.producingQueue.Add(recordInt);
            }
            recordTroopProducing.producingNum.Clear();
            foreach (int value in _producingNum)
            {
                Record.RecordIntValue recordInt = new Record.RecordIntValue();
                recordInt.Value = value;
                recordTroopProducing.producingNum.Add(recordInt);
            }

            recordTroopProducing.IsProducing = _isProducing ? (byte) 1 : (byte) 0;
            recordTroopProducing.LeftTime = _leftTime;
            recordTroopProducing.LastCheckedTime = _lastCheckedTime;
            recordTroopProducing.ProducingSoldierType = _producingSoldierType;
        }
    }

    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);
        Record.RecordTroopProducing recordTroopProducing = record as Record.RecordTroopProducing;
        if (recordTroopProducing == null)
            return;

        _producingQueue.Clear();
        foreach (Record.RecordIntValue valueWapper in recordTroopProducing.producingQueue)
        {
            _producingQueue.Add(valueWapper.Value);
        }
        _producingNum.Clear();
        foreach (Record.RecordIntValue valueWapper in recordTroopProducing.producingNum)
        {
            _producingNum.Add(valueWapper.Value);
        }

        // Producing is restored from the saved type, not from the saved IsProducing flag. A paused
        // queue is therefore rechecked on the next TimeCheck.
        ChangeProducing(recordTroopProducing.ProducingSoldierType > 0 ? true : false);
        _leftTime = recordTroopProducing.LeftTime;
        _lastCheckedTime = recordTroopProducing.LastCheckedTime;
        _producingSoldierType = recordTroopProducing.ProducingSoldierType;
    }

    public override void StartWork()
    {
        base.StartWork();
        // _nowLength is not saved, so it is rebuilt as the sum of space times count. Example: 3
        // units of space 2 plus 1 of space 5 gives 11.
        int length = 0;
        for (int i = 0; i < ProducingQueue.Count; i++)
        {
            length +=
                CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                    (TroopName) ProducingQueue[i]).HousingSpace*ProducingNum[i];
        }
        _nowLength = length;

        long timeNow = TimerManager.GetSecondFromTodayDateTime();
        if (timeNow > _lastCheckedTime)
        {
            // login=true releases the units that finished while offline straight to the camps.
            TimeCheck(timeNow, true);
        }
    }

    protected override void OnPauseProcess(long endTime)
    {
        base.OnPauseProcess(endTime);
        // Moves the last check up to the end of the pause, so the paused time is not counted as
        // training.
        _lastCheckedTime = endTime;
        if (IsWorking())
        {
            MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.RemoveTrainingTroop, this));
        }
    }

    public int[] GetProducingQueueArray()
    {
        int[] array = new int[_producingQueue.Count];
        _producingQueue.CopyTo(array);
        return array;
    }

    public int[] GetProducingNumArray()
    {
        int[] array = _producingNum.ToArray();
        return array;
    }

    public int LeftTimeInSeconds()
    {
        return _leftTime;
    }

    //---------------------------------------------for check clamp--------------------------------------
    public void ResetForCheckClampFull()
    {
        _producingQueueForClampCheck = new List<int>(_producingQueue);
        _producingNumForClampCheck = new List<int>(_producingNum.ToArray());
        _producingSoldierTypeForClampCheck = _producingSoldierType;
        // When upgrading, the next unit finishes only after the upgrade is done, so the upgrade's
        // remaining time is added.
        _nextTroopTimeForClampCheck = (int)(IsUpgrading() ? LeftUpgradeTime + _leftTime : _leftTime);
        _isProducingForClampCheck = _producingQueue.Count > 0 && _role.CampManager.CheckSoldier(_producingSoldierTypeForClampCheck);
        if (_isProducingForClampCheck)
        {
            Debug.Log("ResetForCheckClampFull, building id:" + id + ", count for current first list:" + _producingNumForClampCheck[0]);
        }
    }

    public bool IsProducingForClampCheck
    {
        get { return _isProducingForClampCheck; }
    }

    public void GetNextStepInfoForCheckClampFull(out int nextTime, out int useSpace)
    {
        nextTime = _nextTroopTimeForClampCheck;
        useSpace =
                CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                    (TroopName)_producingSoldierTypeForClampCheck).HousingSpace;
    }

    /// <summary>
    /// Moves the simulated copy forward by time seconds. Only one unit can finish per call, and
    /// leftover seconds are not carried over; callers step through the next-finish times.
    /// </summary>
    public void SimToTime(int time)
    {
        if (!_isProducingForClampCheck)
        {
            return;
        }
        if (_nextTroopTimeForClampCheck > time)
        {
            _nextTroopTimeForClampCheck -= time;
        }
        else
        {
            int index = _producingQueueForClampCheck.FindIndex(delegate(int tmp) { return tmp == _producingSoldierTypeForClampCheck; });
            if (_producingNumForClampCheck[index] > 1)
            {
                _producingNumForClampCheck[index]--;
            }
            else
            {
                _producingQueueForClampCheck.Remove(_producingSoldierTypeForClampCheck);
                _producingNumForClampCheck.RemoveAt(index);
            }

            if (_producingQueueForClampCheck.Count > 0)
            {
                _producingSoldierTypeForClampCheck = _producingQueueForClampCheck[0];
                _nextTroopTimeForClampCheck =
                    CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
                        (TroopName)_producingSoldierTypeForClampCheck).TrainingTime;
            }
            else
            {
                _isProducingForClampCheck = false;
            }
        }
    }


    #endregion
}
