/*
 * A lazily created singleton holding the player's VIP state from the server: level, points,
 * current item type, remaining time and claimable crystal. After Init subscribes it, each
 * SCItemInfo message refreshes that state and restarts a countdown timer, then looks up the
 * per-level daily bonus and penalty in the VipAffectContent table. Other getters read the same
 * table to list levels, find the next level's point threshold and report the highest level.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using Message;

public class VipManager
{
    private static volatile VipManager _instance;
    private static readonly object Lock = new object();

    public int vipLevel;
    public int vipPoints;
    private int _curItemType;
    private long _remainTime;
    private int _canClaimCrystal;
    private int _bonusPointsForLoginPerDay;
    private int _penaltyPointsForExpirePerDay;
    private TimerManager.Timer _timer;
    private readonly VipBuff _vipBuff = new VipBuff();

    private VipManager() { }

    public static VipManager Instance
    {
        get
        {
            if (null == _instance)
            {
                lock (Lock)
                {
                    if (null == _instance)
                    {
                        _instance = new VipManager();
                    }
                }
            }
            return _instance;
        }
    }

    public void Init()
    {
        MsgCenter.NetworkCenter.AddListener(OnResiveNetMsg, MsgInternalDefine.Network);
    }

    void OnResiveNetMsg(MsgBase msg)
    {
        if (this == null)
            return;
        var netMsg = msg.msgBody as AbstractNetMessage;
        if (null == netMsg) return;
        switch (netMsg.Type)
        {
            case (short)ServerMessage.SCItemInfo:
                FillVip(netMsg as GcVipInfo);
                break;
        }
    }

    void FillVip(GcVipInfo msg)
    {
        _curItemType = msg.VipType;
        vipLevel = msg.Level;
        vipPoints = msg.MtPoint;
        _remainTime = msg.RemainingTime;
        // RemainingTime is divided by 1000 before the timer is built, so 90000 becomes 90; a new
        // timer replaces any earlier one on each message.
        _timer = new TimerManager.Timer((int)(_remainTime / 1000));
        _canClaimCrystal = msg.ReturnCrystal;

        // Level 0 or below has no table row to read, so both daily values are set to 0; for a
        // positive level the row must exist, or reading its fields fails.
        if (vipLevel > 0)
        {
            _bonusPointsForLoginPerDay = CharacterDefineData.Instance.Manager.VipAffectContentData.GetPropertyByKeyName(vipLevel).BonusPointsForLoginPerDay;
            _penaltyPointsForExpirePerDay = CharacterDefineData.Instance.Manager.VipAffectContentData.GetPropertyByKeyName(vipLevel).PenaltyPointsForExpirePerDay;
        }
        else
        {
            _bonusPointsForLoginPerDay = 0;
            _penaltyPointsForExpirePerDay = 0;
        }
    }

    public string GetRemainTimeStr()
    {
        return TimerManager.SecondFormatToString(GetRemainSeconds(), 1, false); ;
    }

    /// <summary>
    /// Returns 0 until the first VIP info message has created the timer.
    /// </summary>
    public long GetRemainSeconds()
    {
        if (null != _timer)
        {
            return _timer.RealTimeLeft;
        }
        else
            return 0;
    }

    public bool CanClaimBonus()
    {
        return _canClaimCrystal > 0;
    }

    public bool HasClaimedBonus()
    {
        return false;
    }

    public List<VipAffectContent> GetAllVipAffectContent()
    {
        return CharacterDefineData.Instance.Manager.VipAffectContentData.VipAffectContentList;
    }

    public VipBuff VipBuff
    {
        get { return _vipBuff; }
    }

    public VipItem GetCurVipItem()
    {
        return CharacterDefineData.Instance.Manager.VipItemData.GetPropertyByKeyName(_curItemType);
    }

    /// <summary>
    /// Returned negated, so a stored penalty of 5 comes back as -5.
    /// </summary>
    public int GetPenaltyPointsForExpirePerDay()
    {
        return -_penaltyPointsForExpirePerDay;
    }

    public int GetBonusPointsForLoginPerDay()
    {
        return _bonusPointsForLoginPerDay;
    }

    /// <summary>
    /// Linear scan returning the first row with that level, or null when none has it.
    /// </summary>
    public VipAffectContent GetVipAffectContentByLevel(int lv)
    {
        foreach (var data in CharacterDefineData.Instance.Manager.VipAffectContentData.VipAffectContentList)
        {
            if (data.Level == lv)
                return data;
        }
        return null;
    }

    /// <summary>
    /// A negative argument means the current vipLevel. Levels at or above MaxLevel are capped at
    /// MaxLevel - 1, so with MaxLevel 10 both 9 and 10 return level 10's Points; -1 means the next
    /// level has no row.
    /// </summary>
    public int GetNextVipPoints(int currLevel = -1)
    {
        if (currLevel < 0)
            currLevel = vipLevel;

        if (currLevel >= MaxLevel)
            currLevel = MaxLevel - 1;
        
        var data = CharacterDefineData.Instance.Manager.VipAffectContentData.GetPropertyByKeyName(currLevel + 1);
        if (null != data)
            return data.Points;
        return -1;
    }

    /// <summary>
    /// Takes the Level of the last row in the list, so it assumes the rows are ordered by level; an
    /// empty list makes the index -1 and throws ArgumentOutOfRangeException.
    /// </summary>
    public int MaxLevel
    {
        get
        {
            var count = CharacterDefineData.Instance.Manager.VipAffectContentData.VipAffectContentList.Count;
            return CharacterDefineData.Instance.Manager.VipAffectContentData.VipAffectContentList[count - 1].Level;
        }
    }

}
