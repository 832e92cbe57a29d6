using System;
using System.Collections.Generic;
using System.Text;
using Message;

/// <summary>
/// Keeps what the server announces to the player: notifications, activities, activity bonuses to
/// claim, the daily login bonus and the advertising texts. The server sends each list whole after
/// login and then the changes; the manager turns the messages into records, keeps which of them
/// were read, and tells the screens (MsgUI onHasNewNotice, onNoticeMessageChanged).
/// </summary>
public class NoticeDataManager
{
    /// <summary>
    /// Kind of an advertising text. The ranking screens show 1 to 3; the n-th gem pack of the
    /// treasure store shows GemPack1 + n - 1. DownloadUrl holds, one per line as platform=url, the
    /// pages that offer a new version of the game.
    /// </summary>
    public enum NoticeAdTypeDefine
    {
        RankActivity = 1,
        RankClan = 2,
        RankPlayer = 3,
        DownloadUrl = 4,
        GemPack1 = 6,
    }

    /// <summary>
    /// NoticeMessageType: which list brought the last new notice.
    /// </summary>
    public const int NewActivity = 1;
    public const int NewNotification = 2;
    public const int NewReward = 3;

    /// <summary>
    /// True where nothing is left unread (unclaimed, for the rewards).
    /// </summary>
    public class ReadStatus
    {
        public bool ActivityReadStatus = true;
        public bool NotificationReadStatus = true;
        public bool RewardReadStatus = true;
        public bool NoticeButtonReadStatus = true;
    }

    public delegate void OnDownloadUrlDelegate(bool success, string url);

    private static NoticeDataManager _instance;

    private readonly List<ActivityRecord> _activityRecords = new List<ActivityRecord>();
    private readonly List<NotificationRecord> _notificationRecords = new List<NotificationRecord>();
    private readonly List<ActivityBonusRecord> _activityBonusRecords = new List<ActivityBonusRecord>();
    private readonly Dictionary<int, NoticeADRecord> _adRecords = new Dictionary<int, NoticeADRecord>();

    public readonly List<int> ActivityReadedRecordIds = new List<int>();
    public readonly List<int> NotificationReadedRecordIds = new List<int>();
    public readonly ReadStatus NoticeReadStatus = new ReadStatus();

    public ContinuousLoginRecord ContinuousLoginRecord { get; private set; }

    public int NoticeMessageType { get; private set; }

    public static NoticeDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NoticeDataManager();
            }
            return _instance;
        }
    }

    private NoticeDataManager()
    {
    }

    public void RegisterListener()
    {
        MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);
    }

    public void UnRegisterListener()
    {
        MsgCenter.NetworkCenter.RemoveListener(OnNetworkMessage, MsgInternalDefine.Network);
    }

    public void Clear()
    {
        _activityRecords.Clear();
        _notificationRecords.Clear();
        _activityBonusRecords.Clear();
        _adRecords.Clear();
        ActivityReadedRecordIds.Clear();
        NotificationReadedRecordIds.Clear();
        ContinuousLoginRecord = null;
        NoticeMessageType = 0;
        RefreshNoticeButton(false);
    }

    /// <summary>
    /// Activities by OrderWeight, highest first.
    /// </summary>
    public List<ActivityRecord> GetActivityRecordList()
    {
        return _activityRecords;
    }

    public List<NotificationRecord> GetNotificationRecordList()
    {
        return _notificationRecords;
    }

    public List<ActivityBonusRecord> GetActivityBonusRecordList()
    {
        return _activityBonusRecords;
    }

    /// <summary>
    /// Null when the server sent no text of this kind.
    /// </summary>
    public NoticeADRecord GetADRecordByType(NoticeAdTypeDefine type)
    {
        NoticeADRecord record;
        return _adRecords.TryGetValue((int)type, out record) ? record : null;
    }

    /// <summary>
    /// Looks up the download page for the platform in the DownloadUrl text, falling back to the
    /// "default" line; the callback learns whether one was found.
    /// </summary>
    public void GetDownloadUrlByPlatform(PlatformManager.PlatformTypeDefine platform, OnDownloadUrlDelegate callback)
    {
        string url = null;
        string fallback = null;
        NoticeADRecord record = GetADRecordByType(NoticeAdTypeDefine.DownloadUrl);
        if (record != null && record.Content != null)
        {
            foreach (string line in record.Content.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split <= 0)
                {
                    continue;
                }
                string key = line.Substring(0, split).Trim();
                string value = line.Substring(split + 1).Trim();
                if (string.Equals(key, platform.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    url = value;
                }
                else if (string.Equals(key, "default", StringComparison.OrdinalIgnoreCase))
                {
                    fallback = value;
                }
            }
        }
        url = url ?? fallback;
        if (callback != null)
        {
            callback(!string.IsNullOrEmpty(url), url);
        }
    }

    /// <summary>
    /// Works out again what is unread; with notify the notice screens redraw themselves.
    /// </summary>
    public void RefreshNoticeButton(bool notify)
    {
        NoticeReadStatus.ActivityReadStatus = _activityRecords.TrueForAll(record => record.Read)
                                              && (ContinuousLoginRecord == null || ContinuousLoginRecord.Claimed);
        NoticeReadStatus.NotificationReadStatus = _notificationRecords.TrueForAll(record => record.Read);
        NoticeReadStatus.RewardReadStatus = _activityBonusRecords.Count == 0;
        NoticeReadStatus.NoticeButtonReadStatus = NoticeReadStatus.ActivityReadStatus
                                                  && NoticeReadStatus.NotificationReadStatus
                                                  && NoticeReadStatus.RewardReadStatus;
        if (notify)
        {
            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onNoticeMessageChanged));
        }
    }

    private void OnNetworkMessage(MsgBase msg)
    {
        var netMessage = msg.msgBody as AbstractNetMessage;
        if (netMessage == null)
        {
            return;
        }
        switch (netMessage.Type)
        {
            case MessageType.GC_ALL_NOTICE_LIST:
                _notificationRecords.Clear();
                UpdateNotifications(((GcAllNoticeList)netMessage).NoticeArray, null);
                break;
            case MessageType.GC_NOTICE_UPDATED_LIST:
                var notices = (GcNoticeUpdatedList)netMessage;
                UpdateNotifications(notices.AddedOrUpdatedArray, notices.RemovedArray);
                NewNotice(NewNotification);
                break;
            case MessageType.GC_ALL_ACTIVITY_NOTICE_LIST:
                _activityRecords.Clear();
                UpdateActivities(((GcAllActivityNoticeList)netMessage).NoticeArray, null);
                break;
            case MessageType.GC_ACTIVITY_NOTICE_UPDATED_LIST:
                var activities = (GcActivityNoticeUpdatedList)netMessage;
                UpdateActivities(activities.AddedOrUpdatedArray, activities.RemovedArray);
                NewNotice(NewActivity);
                break;
            case MessageType.GC_CONTINUOUS_LOGIN:
                var login = (GcContinuousLogin)netMessage;
                ContinuousLoginRecord = new ContinuousLoginRecord(login.CurrentDay, login.Claimed, login.BonusList);
                break;
            case MessageType.GC_CLAIM_CONTINUOUS_LOGIN_RESULT:
                if (((GcClaimContinuousLoginResult)netMessage).Succ && ContinuousLoginRecord != null)
                {
                    ContinuousLoginRecord.Claimed = true;
                }
                break;
            case MessageType.GC_ALL_ACTIVITY_BONUS_LIST:
                _activityBonusRecords.Clear();
                UpdateBonuses(((GcAllActivityBonusList)netMessage).BonusArray, null);
                break;
            case MessageType.GC_ACTIVITY_BONUS_UPDATED_LIST:
                var bonuses = (GcActivityBonusUpdatedList)netMessage;
                UpdateBonuses(bonuses.AddedOrUpdatedArray, bonuses.RemovedArray);
                NewNotice(NewReward);
                break;
            case MessageType.GC_CLAIM_ACTIVITY_BONUS_RESULT:
                var claim = (GcClaimActivityBonusResult)netMessage;
                if (claim.Succ)
                {
                    _activityBonusRecords.RemoveAll(record => record.Id == claim.Id);
                }
                break;
            case MessageType.GC_ALL_AD_LIST:
                _adRecords.Clear();
                UpdateAds(((GcAllAdList)netMessage).AdArray, null);
                break;
            case MessageType.GC_AD_UPDATED_LIST:
                var ads = (GcAdUpdatedList)netMessage;
                UpdateAds(ads.AddedOrUpdatedArray, ads.RemovedArray);
                break;
            default:
                return;
        }
        RefreshNoticeButton(true);
    }

    private void NewNotice(int type)
    {
        NoticeMessageType = type;
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onHasNewNotice));
    }

    private void UpdateNotifications(NoticeMacro[] updated, int[] removed)
    {
        if (removed != null)
        {
            _notificationRecords.RemoveAll(record => Array.IndexOf(removed, record.Id) >= 0);
        }
        if (updated != null)
        {
            foreach (NoticeMacro macro in updated)
            {
                _notificationRecords.RemoveAll(record => record.Id == macro.Id);
                _notificationRecords.Add(new NotificationRecord(macro));
            }
        }
        _notificationRecords.Sort((a, b) => b.OrderWeight.CompareTo(a.OrderWeight));
    }

    private void UpdateActivities(ActivityNoticeMacro[] updated, int[] removed)
    {
        if (removed != null)
        {
            _activityRecords.RemoveAll(record => Array.IndexOf(removed, record.Id) >= 0);
        }
        if (updated != null)
        {
            foreach (ActivityNoticeMacro macro in updated)
            {
                _activityRecords.RemoveAll(record => record.Id == macro.Id);
                _activityRecords.Add(new ActivityRecord(macro));
            }
        }
        _activityRecords.Sort((a, b) => b.OrderWeight.CompareTo(a.OrderWeight));
    }

    private void UpdateBonuses(ActivityBonusMacro[] updated, int[] removed)
    {
        if (removed != null)
        {
            _activityBonusRecords.RemoveAll(record => Array.IndexOf(removed, record.Id) >= 0);
        }
        if (updated != null)
        {
            foreach (ActivityBonusMacro macro in updated)
            {
                _activityBonusRecords.RemoveAll(record => record.Id == macro.Id);
                _activityBonusRecords.Add(new ActivityBonusRecord(macro));
            }
        }
    }

    private void UpdateAds(AdMacro[] updated, int[] removed)
    {
        if (removed != null)
        {
            foreach (int type in removed)
            {
                _adRecords.Remove(type);
            }
        }
        if (updated != null)
        {
            foreach (AdMacro macro in updated)
            {
                _adRecords[macro.AdType] = new NoticeADRecord { Title = macro.Title, Content = macro.Content };
            }
        }
    }

    /// <summary>
    /// Server times are seconds since 1970 (UTC), as TimerManager counts them.
    /// </summary>
    public static DateTime ServerTimeToDateTime(int seconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(seconds);
    }

    /// <summary>
    /// Notice texts travel as UTF-8 bytes.
    /// </summary>
    public static string ContentText(byte[] content)
    {
        return content == null ? string.Empty : Encoding.UTF8.GetString(content);
    }
}

/// <summary>
/// A notification of the notice board.
/// </summary>
public class NotificationRecord
{
    public int Id;
    public int OrderWeight;
    public string ShortTitle;
    public string LongTitle;
    public string Content;
    public bool Read;

    public NotificationRecord(NoticeMacro macro)
    {
        Id = macro.Id;
        OrderWeight = macro.OrderWeight;
        ShortTitle = macro.ShortTitle;
        LongTitle = macro.LongTitle;
        Content = NoticeDataManager.ContentText(macro.Content);
        Read = macro.Read;
    }
}

/// <summary>
/// An activity of the notice board: when it runs, whether it is hot, and where its button leads.
/// </summary>
public class ActivityRecord
{
    public int Id;
    public int OrderWeight;
    public DateTime ActivityStartTime;
    public DateTime ActivityOverTime;
    public bool Status;
    public string ShortTitle;
    public string LongTitle;
    public int JumpButtonType;
    public bool Hot;
    public string Content;
    public bool Read;

    public ActivityRecord(ActivityNoticeMacro macro)
    {
        Id = macro.Id;
        OrderWeight = macro.OrderWeight;
        ActivityStartTime = NoticeDataManager.ServerTimeToDateTime(macro.ActivityStartTime);
        ActivityOverTime = NoticeDataManager.ServerTimeToDateTime(macro.ActivityOverTime);
        Status = macro.Status != 0;
        ShortTitle = macro.ShortTitle;
        LongTitle = macro.LongTitle;
        JumpButtonType = macro.JumpButtonType;
        Hot = macro.Hot;
        Content = NoticeDataManager.ContentText(macro.Content);
        Read = macro.Read;
    }
}

/// <summary>
/// A bonus the player may claim until OverTime: crystals and/or a title.
/// </summary>
public class ActivityBonusRecord
{
    public int Id;
    public string Title;
    public string Description;
    public ActivityBonusMacro.BonusLocal Bonus;
    public DateTime OverTime;

    public ActivityBonusRecord(ActivityBonusMacro macro)
    {
        Id = macro.Id;
        Title = macro.Title;
        Description = macro.Description;
        Bonus = macro.Bonus ?? new ActivityBonusMacro.BonusLocal();
        OverTime = NoticeDataManager.ServerTimeToDateTime(macro.OverTime);
    }
}

/// <summary>
/// The daily login bonus: the day the player has reached, whether today's bonus is claimed, and
/// the bonus of days 1 to 7 (day 7 pays for every later day). NeedPopup asks the home screen to
/// show it once.
/// </summary>
public class ContinuousLoginRecord
{
    public int CurrentDay;
    public bool Claimed;
    public bool NeedPopup;
    public readonly Dictionary<int, GcContinuousLogin.DayBonusLocal> BonusMap = new Dictionary<int, GcContinuousLogin.DayBonusLocal>();

    public ContinuousLoginRecord(int currentDay, bool claimed, GcContinuousLogin.DayBonusLocal[] bonusList)
    {
        CurrentDay = currentDay;
        Claimed = claimed;
        NeedPopup = !claimed;
        if (bonusList != null)
        {
            foreach (GcContinuousLogin.DayBonusLocal bonus in bonusList)
            {
                BonusMap[bonus.Day] = bonus;
            }
        }
    }
}

/// <summary>
/// An advertising text.
/// </summary>
public class NoticeADRecord
{
    public string Title;
    public string Content;
}
