using Message;

/// <summary>
/// Owns the player's map data as the server last sent it (GcAllInfo) and as the scene has changed
/// it since. IsInitDataPrepare is true from the full info until the data is given up (a lost
/// connection, a reload); the changeset only works while it is true.
/// </summary>
public class RecordManager
{
    private static RecordManager instance;
    private static bool isNewPlayer;

    private MapDataCollection currentMapData;
    private bool isInitDataPrepare;

    public static RecordManager Instance()
    {
        if (instance == null)
        {
            instance = new RecordManager();
        }
        return instance;
    }

    public MapDataCollection CurrentMapData
    {
        get
        {
            if (currentMapData == null)
            {
                currentMapData = new MapDataCollection();
            }
            return currentMapData;
        }
    }

    public bool IsInitDataPrepare
    {
        get { return isInitDataPrepare; }
    }

    public void SetDataNotPrepare()
    {
        isInitDataPrepare = false;
    }

    /// <summary>
    /// The login reply tells whether the server has just made this player.
    /// </summary>
    public void OnLoginResult(bool newPlayer)
    {
        isNewPlayer = newPlayer;
    }

    /// <summary>
    /// Takes the player's whole state from the server: the map records, the tutorial event and
    /// the achievements. The records then count as unchanged.
    /// </summary>
    public void OnReceivedAllInfo(GcAllInfo msg)
    {
        CurrentMapData.ReadFromNetMessage(msg);
        if (msg.CurrentEvent != null)
        {
            EventMacro e = msg.CurrentEvent;
            EventManage.Instance.LoadEventData(e.FristPlayGame, e.EventID, e.ActionID, e.FinishEvent, e.RenameCount);
        }
        LocalDataMap localData = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);
        localData.achievementList.RefeshFromMacro(msg.AchievementRecords);
        localData.achievementData.RefeshFromMacro(msg.AchievementData);
        CurrentMapData.SetAllDataNotDirty();
        isInitDataPrepare = true;
    }

    /// <summary>
    /// True from a login that made a new player until the home base has been set up once.
    /// </summary>
    public static bool IsNewPlayerData()
    {
        return isNewPlayer;
    }

    /// <summary>
    /// Called when the home scene is ready. The base a new player starts with is built by the
    /// client (obstacles, barrier), so it is sent to the server whole once; while the tutorial
    /// runs, its own saves send it.
    /// </summary>
    public static void OnInitGameFinish()
    {
        if (isNewPlayer && Instance().IsInitDataPrepare && !EventManage.Instance.GetEventRun)
        {
            SendAllMapDataToServer(null);
        }
        isNewPlayer = false;
    }

    /// <summary>
    /// Sends the whole map as the scene holds it now (CgAllInfo), with the event record when
    /// given, and flushes.
    /// </summary>
    public static void SendAllMapDataToServer(CgPlayerEventRecord eventRecord)
    {
        MapDataCollection data = Instance().CurrentMapData;
        data.RefeshAll();
        CgAllInfo allInfo = data.ToNetMessage();
        NetMessageCenter.Instance.AddMessage(allInfo);
        if (eventRecord != null)
        {
            NetMessageCenter.Instance.AddMessage(eventRecord);
        }
        data.SetAllDataNotDirty();
        NetMessageCenter.Instance.Flush();
    }
}
