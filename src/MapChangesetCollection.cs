using System.Collections.Generic;
using Message;
using Record;
#if UNITY_BUILD || UNITY_EDITOR
#else
using UnityEngine;
#endif

public class MapChangesetCollection
{
    public RecordMessageEncoder encoder = new RecordMessageEncoder();

    private const bool debug_sendAllInfo = false;

    private static MapChangesetCollection instance = null;

    private bool Step2Finish = false;
    private long lastSendTime = 0;
    private bool isPrepare = false;
    private bool isRefeshAndAddMsgEnd = true;
	#region members

    private readonly List<MoveBuildingMacro> _moveBuildingMacros = new List<MoveBuildingMacro>();
	#endregion

    #region API
    public MapChangesetCollection()
    {
    }

    public static MapChangesetCollection Instance()
    {
        if (instance == null)
        {
            instance = new MapChangesetCollection();
        }
        return instance;
    }

    public void Update()
    {
        if (lastSendTime == 0)
        {
            lastSendTime = TimerManager.GetMillisecondFromNow();
        }
    }

    public bool IsRefeshAndAddMessageEnd()
    {
        return isRefeshAndAddMsgEnd;
    }

    public bool IsTimeToSend()
    {
        return TimerManager.GetPassedTimeByMillisecondSafe(lastSendTime) > 90000;
    }

    /// <summary>
    /// 与服务器同步后调用。当其被调用时，应停止向服务器发送数据。过了一段时间后，如果发现未向服务器发送数据，则可以认为同步遇到异常
    /// 记录时间，触发异常机制；也有可能没有异常，只是刚同步，没有数据需要发送。
    /// </summary>
    public void OnStartRefeshAndAddMsg()
    {
        RecordStartRefeshAndAddMsgTime();
        isRefeshAndAddMsgEnd = false;
    }

    public void RecordStartRefeshAndAddMsgTime()
    {
        lastSendTime = TimerManager.GetMillisecondFromNow();
    }

    public void RefeshAndSendToServer(AbstractNetMessage msg = null)
    {
        if (EventManage.Instance.GetEventRun)
            return;
        if (Level.Instance.gameScene.GameMode != GameMode.LiveMode)
            return;
        Level.Instance.LevelSave2Server();
        if (msg != null)
            NetMessageCenter.Instance.AddMessage(msg);
        NetMessageCenter.Instance.Flush();
    }

    public void SyncSoldierProducing2Server(MapDataCollection mapData = null)
    {
        AbstractNetMessage msg = Instance().encoder.CreateAndFillFinishTrainMessage(0, RecordMessageEncoder.FinishTrainType.byTime);
        if (msg != null)
            NetMessageCenter.Instance.AddMessage(msg);
    }

    public void SyncResourceProducing2Server(MapDataCollection mapData = null)
    {
        if (mapData == null)
        {
            mapData = RecordManager.Instance().CurrentMapData;
        }

        foreach (var v in mapData.resourceProducingRecords)
        {
            if (v.isChanged == false)
                continue;
            if (v.onSendChangedMessage != null)
            {
                AbstractNetMessage msg = v.onSendChangedMessage(v);
                if (msg != null)
                    NetMessageCenter.Instance.AddMessage(msg);
            }
            else
            {
                DebugLog.LogError("RecordResourceProducing's onSendChangedMessage is not set");
            }

        }
    }

	public void Flush2()
	{
        lastSendTime = TimerManager.GetMillisecondFromNow();

        if (PlayerNetStateManager.getInstance().IsInactive())
        {
            if (NetMessageCenter.enableLog)
            {
                DebugLog.Log("-----------player not inactive, ingore flush data-----------");
            }
            return;
        }

        Level.Instance.PlayerRole.heroSummonManager.UpdateSkillCollDown();
		MapDataCollection data = RecordManager.Instance().CurrentMapData;

		// 刷新数据
		{
			// 玩家信息
			if (data.roleRecord.isChanged)
			{
				if (data.roleRecord.onSendChangedMessage != null)
				{
					AbstractNetMessage msg = data.roleRecord.onSendChangedMessage(data.roleRecord);
					if (msg != null)
						NetMessageCenter.Instance.AddMessage(msg);
				}
				else
				{
					DebugLog.LogError("roleRecord's onSendChangedMessage is not set");
				}
			}

			// 建筑物，依据UID，创建即不改变
            // 建造一个建筑,然后立刻移动，建筑服务器UID可能延时
            _moveBuildingMacros.Clear();
			foreach (var v in data.buildingRecords)
			{
				if (v.isChanged == false || v.changedType != MsgDataChangedType.modify)
                {
                    continue;
                }
			    _moveBuildingMacros.Add(new MoveBuildingMacro(v.uid, v.Position_x, v.Position_z));
			}
		    
		    if (_moveBuildingMacros.Count > 0)
		    {
		        var msg = (CgMoveBuilding) MessageFactory.NewMessage(MessageType.CG_MOVE_BUILDING);
                msg.PlayerId = MapDataCollection.PlayerId;
		        msg.MoveBuilding = _moveBuildingMacros.ToArray();
                NetMessageCenter.Instance.AddMessage(msg);
		    }
			// 物产建筑
			SyncResourceProducing2Server(data);
			// 士兵
			SyncSoldierProducing2Server(data);

			// 其他
			foreach (var v in data.sundryRecords)
			{
				if (v.isChanged == false)
					continue;
				if (v.onSendChangedMessage != null)
				{
					AbstractNetMessage msg = v.onSendChangedMessage(v);
					if (msg != null)
						NetMessageCenter.Instance.AddMessage(msg);
				}
				else
				{
					DebugLog.LogError("RecordSundry's onSendChangedMessage is not set");
				}
			}

		}
		data.SetAllDataNotDirty();

        isRefeshAndAddMsgEnd = true;
        if (NetMessageCenter.enableLog)
        {
            DebugLog.Log("-----------On flush Data End-----------");
        }
	}
    #endregion
}
