/*
 * Keeps the game's scheduled local notifications in an in-memory list behind a lazy singleton.
 * Setting a notification first removes any entry with the same type and parameter, so each pair
 * appears at most once. Init runs once, clearing the list and scheduling a come-back reminder.
 * Committing only prunes entries whose fire time has passed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NotificationManager
{
    public static string NotifyComeBackLater = "NotifyComeBackLater";
    public static string NotifyShieldRunoutInOneHour = "NotifyShieldRunoutInOneHour";
    public static string NotifyBuildingFinish = "NotifyShieldRunoutInOneHour";

    private bool _hasInited;

    private List<LeNotification> _leNotifications = new List<LeNotification>();

    public static NotificationManager Instance
    {
        get { return Nested.instance; }
    }

    private NotificationManager()
    {
    }

    /// <summary>
    /// Runs only on first call. The reminder is set for 172800 s, which is 48 hours after Init.
    /// </summary>
    public void Init()
    {
        if (!_hasInited)
        {
            CancelAllNotify();
            _hasInited = true;
            //游戏主体逻辑里只需要加一行避免别走的代码
            SetOrUpdateNotifySameType(LeNotification.NotifyType.ComeBackLater, 172800, Localization.instance.Get("NOTIFY_COMEBACKLATER"), string.Empty);
        }
    }

    private static bool _enableLog = false;


    /// <summary>
    /// Cancel-then-add keeps one entry per type and param. The new entry's fire time is counted
    /// from this call.
    /// </summary>
    public void SetOrUpdateNotifySameType(LeNotification.NotifyType type, int seconds, string body, string param = "")
    {
        CancelNotify(type, param);

        LeNotification noti = new LeNotification(type, seconds, body, param);

        _leNotifications.Add(noti);
        if (_enableLog)
        {
            Debug.Log("SetOrUpdateNotifySameType:" + noti);
        }
       
    }

    public void CancelNotify(LeNotification.NotifyType type, string param = "")
    {
        // Uses string ==, so the default "" matches only entries created with "" and not ones with
        // a null param.
        _leNotifications.RemoveAll(item => item.NoticeType == type && item.KeyParam == param);

        if (_enableLog)
        {
            Debug.Log("CancelNotify:" + type + ",param:" + param);
        }
    }

    public void CancelAllNotify()
    {
        _leNotifications.Clear();
    }

    public void CleanOldNotifications()
    {
        var now = DateTime.Now;
        // Removes entries whose fire time is now or earlier.
        _leNotifications.RemoveAll(item => item.FireData.CompareTo(now) <= 0);
    }

    public void CommitAllNotification()
    {
        CleanOldNotifications();

        if (_enableLog)
        {
            Debug.Log("CommitAllNotification");
        }
    }

    public void PrintAllNotify()
    {
        if (!_enableLog)
        {
            return;
        }

        foreach (LeNotification leNotification in _leNotifications)
        {
            Debug.Log(leNotification);
        }
    }

    /// <summary>
    /// The explicit static constructor defers creating the instance until Instance is first read.
    /// </summary>
    private class Nested
    {
        static Nested()
        {
        }

        internal static readonly NotificationManager instance = new NotificationManager();
    }
}
