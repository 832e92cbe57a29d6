/*
 * Describes one scheduled local notification: its kind, text, fire time and a key parameter. Two
 * notifications count as the same when their type and KeyParam match, whatever their body or fire
 * time. Equals, GetHashCode and IsSame all use that rule, so a list or set of them can replace or
 * remove entries by type and key.
 */
using System;
using UnityEngine;


public class LeNotification
{
    public enum NotifyType
    {
        ComeBackLater = 0,                      //让人别走
        ShieldRunOutInOneHour = 1,
        BuildFinish = 2,
        CampFull = 3                            //兵营已满
    }

    /// <summary>
    /// 类型
    /// </summary>
    public NotifyType NoticeType;
    /// <summary>
    /// 消息体
    /// </summary>
    public string NoticeBody;
    /// <summary>
    /// 消息触发时间
    /// </summary>
    public System.DateTime FireData;

    public string KeyParam;

    public LeNotification()
    {
    }

    /// <summary>
    /// FireData is fixed from the local clock when the object is built. For example, seconds = 3600
    /// gives a fire time one hour after construction.
    /// </summary>
    public LeNotification(NotifyType type, int seconds, string body, string param = "")
    {
        NoticeType = type;
        FireData = DateTime.Now.AddSeconds(seconds);
        NoticeBody = body;

        KeyParam = param;
    }

    /// <summary>
    /// param is the receiver of Equals here, so it must not be null. KeyParam may be null, and then
    /// the match is simply false.
    /// </summary>
    public bool IsSame(NotifyType type, string param)
    {
        if (type == NoticeType && param.Equals(KeyParam))
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return string.Format("LeNotification Type[{0}] Data[{1}] Body[{2}], Param[{3}]", NoticeType, FireData, NoticeBody, KeyParam);
    }

    /// <summary>
    /// Equality requires the exact same runtime type, so a subclass instance never equals a base
    /// instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((LeNotification) obj);
    }

    /// <summary>
    /// Deliberately ignores NoticeBody and FireData. Rescheduling the same type and key with a new
    /// time still compares equal.
    /// </summary>
    protected bool Equals(LeNotification other)
    {
        return NoticeType.Equals(other.NoticeType) && string.Equals(this.KeyParam, other.KeyParam);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Combines the same two fields Equals uses, so equal objects hash equally. A null
            // KeyParam contributes 0, and unchecked lets the multiplication by 397 wrap instead of
            // throwing.
            return (NoticeType.GetHashCode()*397) ^ (this.KeyParam != null ? this.KeyParam.GetHashCode() : 0);
        }
    }
}
