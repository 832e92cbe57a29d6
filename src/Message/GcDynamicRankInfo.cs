/*
 * Carries the current ranking activity's type and name to the client as message code 858.
 * WriteImpl writes RankType as an int32 and then RankName through MessageUtil.WriteString, and
 * ReadImpl reads them back in that order, so both must change together.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// The ranking activity running now: RankType is a RankManager.ACTIVITY_TYPE value (0 none),
/// RankName its title.
/// </summary>
public class GcDynamicRankInfo : AbstractNetMessage
{
    public GcDynamicRankInfo() { }

    /// <summary>
    /// Only stores the two values; nothing is checked, so any RankType is sent as given.
    /// </summary>
    public GcDynamicRankInfo(int RankType, string RankName)
    {
        this.RankType = RankType;
        this.RankName = RankName;
    }

    public int RankType { get; set; }
    public string RankName { get; set; }

    public override short Type
    {
        get { return 858; }
    }

    public override string TypeName
    {
        get { return "GC_DYNAMIC_RANK_INFO"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteInt32(buffer, RankType);
        MessageUtil.WriteString(buffer, RankName);
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        RankType = MessageUtil.ReadInt32(buffer);
        RankName = MessageUtil.ReadString(buffer);
    }

    public override bool Equals(object obj)
    {
        GcDynamicRankInfo p = obj as GcDynamicRankInfo;
        // The as cast makes null, and any object of another class, compare unequal.
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        // With no field appended, this is 17 for every instance.
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcDynamicRankInfo [");
        builder.Append("RankType = ");
        builder.Append(RankType);
        builder.Append(", ");
        builder.Append("RankName = ");
        // A null RankName appends nothing.
        builder.Append(RankName);
        builder.Append("]");
        return builder.ToString();
    }
}

}
