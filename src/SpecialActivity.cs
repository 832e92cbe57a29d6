/*
 * A lazily created singleton tracking one server-driven special activity: whether it is available,
 * its deadline, and whether it can be claimed or should open automatically. An update message sets
 * the flags, a finish message or a successful claim clears availability, and claim results go to
 * the GUI as success or failure messages. Claim sends the request, and the matching result message
 * arrives through the same network handler.
 */
using Message;

public class SpecialActivity
{
    private static volatile SpecialActivity _instance;
    private static readonly object Lock = new object();
    private bool _couldClaim;
    private long _deadLine;
    private bool _isAutoPopup;
    private bool _avalible;
    private TimerManager.Timer _timer;

    private SpecialActivity() { }

    public static SpecialActivity Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (Lock)
                {
                    if (null == _instance)
                    {
                        _instance = new SpecialActivity();
                    }
                }
            }
            return _instance;
        }
    }

    public bool CanClaim
    {
        get { return _couldClaim; }
    }

    public bool AutoPopup
    {
        get { return _isAutoPopup; }
    }

    /// <summary>
    /// Needs both the availability flag and a positive remaining time, so an expired deadline reads
    /// as unavailable even before any finish message arrives.
    /// </summary>
    public bool IsAvalible
    {
        get { return _avalible && GetRemainSeconds() > 0; }
    }

    public void Init()
    {
        MsgCenter.NetworkCenter.AddListener(OnResiveNetMsg, MsgInternalDefine.Network);
    }

    /// <summary>
    /// Clears only availability and the deadline; CanClaim and AutoPopup keep their last received
    /// values.
    /// </summary>
    public void Reset()
    {
        _avalible = false;
        _deadLine = 0;
    }

    void OnResiveNetMsg(MsgBase msg)
    {
        if (this == null)
            return;
        var netMsg = msg.msgBody as AbstractNetMessage;
        if (null == netMsg) return;
        switch (netMsg.Type)
        {
            case (short)ServerMessage.SCUpdateSpecialActivity1:
                FillSpecialActivity(netMsg as GcUpdateSpecialActivity1);
                break;

            // A finish message only clears availability; the deadline and claim flags stay as they
            // were.
            case (short)ServerMessage.SCFinishSpecialActivity1:
                _avalible = false;
                break;

            // A message that fails the cast, or carries Succ false, is reported as ClaimFailed;
            // only a successful result also clears availability.
            case (short)ServerMessage.SCClaimSpecialActivity1Result:
                GcClaimSpecialActivity1Result result = netMsg as GcClaimSpecialActivity1Result;
                if (null != result && result.Succ)
                {
                    _avalible = false;
                    MsgCenter.GUICenter.SendMsg(new MsgSpecialActivity(SpecialActivityDefine.ClaimSuccess));
                }
                else
                {
                    MsgCenter.GUICenter.SendMsg(new MsgSpecialActivity(SpecialActivityDefine.ClaimFailed));
                }
                break;
        }
    }

    /// <summary>
    /// Marks the activity available and takes the deadline and both flags directly from the
    /// message, overwriting earlier values.
    /// </summary>
    void FillSpecialActivity(GcUpdateSpecialActivity1 msg)
    {
        _deadLine = msg.OverTime;
        _avalible = true;
        _isAutoPopup = msg.CanPopup;
        _couldClaim = msg.CanClaim;
        DebugLog.LogWarning("recieve the special activity 1 message!!");
    }

    /// <summary>
    /// Zero or negative input gives "0 " plus the seconds label. Otherwise, 3725 splits into 1
    /// hour, 2 minutes and 5 seconds, giving "1&lt;hours&gt;\n 2&lt;minutes&gt; 5&lt;seconds&gt;":
    /// the hour part ends with a line break, later parts are preceded by a space, and zero parts
    /// are omitted.
    /// </summary>
    public static string GetRemainTimeStr(long seconds)
    {
        if (seconds <= 0)
        {
            return "0 " + Localization.instance.Get("INFO_LOGINTIME_SECONDS");
        }

        string timeStr = string.Empty;
        long hour = seconds / 3600;
        seconds = (seconds % 3600);
        long minute = seconds / 60;
        seconds = (seconds % 60);
        int _timeNum = 0;
        if (hour > 0)
        {
            if (timeStr != string.Empty)
                timeStr += " ";
            timeStr += (hour + Localization.instance.Get("INFO_LOGINTIME_HOURS") + "\n");
            _timeNum++;
        }
        if (minute > 0)
        {
            if (timeStr != string.Empty)
                timeStr += " ";
            timeStr += (minute + Localization.instance.Get("INFO_LOGINTIME_MINUTES"));
            _timeNum++;
        }
        if (seconds > 0)
        {
            if (timeStr != string.Empty)
                timeStr += " ";
            timeStr += (seconds + Localization.instance.Get("INFO_LOGINTIME_SECONDS"));
        }
        return timeStr;
    }

    /// <summary>
    /// Negative once the deadline has passed; IsAvalible depends on this being above 0.
    /// </summary>
    public long GetRemainSeconds()
    {
        return _deadLine - TimerManager.GetSecondFromTodayDateTime();
    }

    /// <summary>
    /// Player id from MapDataCollection; the loading animation starts here, and the outcome arrives
    /// as a ClaimSpecialActivity1 result in OnResiveNetMsg.
    /// </summary>
    public void Claim()
    {
        var msg = new CgClaimSpecialActivity1(MapDataCollection.PlayerId);
        LoadManager.Instance.PlayLoadingAnim();
        MsgTools.Instance.SendMsgAndWaitResponse(msg, null, -1, null);
    }
}
