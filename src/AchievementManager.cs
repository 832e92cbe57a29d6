using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Message;
using Record;

/// <summary>
/// Checks the achievement table whenever the game reports a count (TriggerAchievement): every
/// achievement of that trigger and requirement ("Any" takes every requirement) whose comparison
/// with the count holds is unlocked in the local record, which tells the server and the UI. The
/// counts reached are kept per achievement and sent to the server with the running totals by
/// Save2Server.
/// </summary>
class AchievementManager
{
    private const string AnyRequirement = "Any";

    private static AchievementManager _instance;
    public static AchievementManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AchievementManager();
            }
            return _instance;
        }
    }

    private readonly Dictionary<int, int> _completeNums = new Dictionary<int, int>();
    private readonly Dictionary<string, int> _lastTriggerValues = new Dictionary<string, int>();
    private bool _completeNumsChanged;

    private AchievementManager()
    {
    }

    /// <summary>
    /// Unlocked achievements whose reward has not been claimed yet.
    /// </summary>
    public int NoClaimedAchievement
    {
        get
        {
            LocalDataMap localData = GetLocalData();
            if (localData == null)
                return 0;
            return localData.achievementList.dataList.FindAll(tmp => tmp.Unlocked == 1 && tmp.Claimed == 0).Count;
        }
    }

    public void TriggerAchievement(TriggerType triggerType, int value, string requirementType)
    {
        // The same count for the same trigger has been checked already.
        string key = triggerType + "/" + requirementType;
        int lastValue;
        if (_lastTriggerValues.TryGetValue(key, out lastValue) && lastValue == value)
            return;
        _lastTriggerValues[key] = value;

        LocalDataMap localData = GetLocalData();
        if (localData == null)
            return;
        foreach (AchievementDefine define in CharacterDefineData.Instance.Manager.AchievementDefineData.AchievementDefineList)
        {
            if (define.TriggerType != triggerType)
                continue;
            if (define.RequirementType != requirementType && define.RequirementType != AnyRequirement && requirementType != AnyRequirement)
                continue;

            int id = (int)define.Id;
            int oldNum;
            if (!_completeNums.TryGetValue(id, out oldNum) || oldNum != value)
            {
                _completeNums[id] = value;
                _completeNumsChanged = true;
            }
            if (IsReached(define.CompareType, define.CompareValue, value))
            {
                localData.UnlockAchievement((short)id, value);
            }
        }
    }

    /// <summary>
    /// The count last checked for that achievement, else the one its record kept from an earlier login, else 0.
    /// </summary>
    public int GetCompleteNum(AchievementType id, RecordAchievement record)
    {
        int num;
        if (!_completeNums.TryGetValue((int)id, out num) && record != null)
            num = record.CompleteNum;
        return num;
    }

    /// <summary>
    /// Forgets the counts already checked, so the next reports are checked again (a new scene or
    /// a new player).
    /// </summary>
    public void ResetTriggerAchievement()
    {
        _lastTriggerValues.Clear();
    }

    /// <summary>
    /// Sends the running totals and the counts reached since the last send.
    /// </summary>
    public void Save2Server()
    {
        LocalDataMap localData = GetLocalData();
        if (localData == null)
            return;
        RecordAchievementData data = localData.achievementData;
        CgAchievementData msg = (CgAchievementData)MessageFactory.NewMessage(MessageType.CG_ACHIEVEMENT_DATA);
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.AchievementData = new AchievementDataMacro(data.MpBattleWin, data.CleanObstacles, data.LootTotalGold,
            data.LootTotalEnergy, data.BringDownBase, data.MpDefendSucess, data.DonateCount, data.WinFame);
        msg.CompleteNumMap = _completeNumsChanged ? new Dictionary<int, int>(_completeNums) : new Dictionary<int, int>();
        _completeNumsChanged = false;
        NetMessageCenter.Instance.AddMessage(msg);
    }

    /// <summary>
    /// The table's value compared with the count: L less, LE less or equal (the count reached it),
    /// E equal, S greater, SE greater or equal.
    /// </summary>
    private static bool IsReached(CompareType compareType, int compareValue, int value)
    {
        switch (compareType)
        {
            case CompareType.L:
                return compareValue < value;
            case CompareType.LE:
                return compareValue <= value;
            case CompareType.E:
                return compareValue == value;
            case CompareType.S:
                return compareValue > value;
            case CompareType.SE:
                return compareValue >= value;
        }
        return false;
    }

    private static LocalDataMap GetLocalData()
    {
        return RMS.Instance.GetRecord(RecordDataType.MapLocalData) as LocalDataMap;
    }
}
