/*
 * Carries the server's answer to a clan operation as two bytes: the operation echoed back and its
 * result code. ReadImpl and WriteImpl handle only this body.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// Outcome of a CgClanOperation. OpertionType echoes the request (a ClanMailMessageType value);
/// Result 1 means done.
/// </summary>
public class GcClanOperationResult : AbstractNetMessage
{
    public GcClanOperationResult() { }

    public GcClanOperationResult(byte OpertionType, byte Result)
    {
        this.OpertionType = OpertionType;
        this.Result = Result;
    }

    public byte OpertionType { get; set; }
    public byte Result { get; set; }

    public override short Type
    {
        // 302 identifies this reply on reading and must match the code the sender uses.
        get { return 302; }
    }

    public override string TypeName
    {
        get { return "GC_CLAN_OPERATION_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        // The reply has no nested macro, so any local code is an error.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        // The order is OpertionType and then Result, the same order ReadImpl reads them in.
        MessageUtil.WriteByte(buffer, OpertionType);
        MessageUtil.WriteByte(buffer, Result);
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        OpertionType = MessageUtil.ReadByte(buffer);
        Result = MessageUtil.ReadByte(buffer);
    }

    public override bool Equals(object obj)
    {
        GcClanOperationResult p = obj as GcClanOperationResult;
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // Example: operation 3 with result 1 prints "GcClanOperationResult [OpertionType = 3,
        // Result = 1]".
        builder.Append("GcClanOperationResult [");
        builder.Append("OpertionType = ");
        builder.Append(OpertionType);
        builder.Append(", ");
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append("]");
        return builder.ToString();
    }
}

}
