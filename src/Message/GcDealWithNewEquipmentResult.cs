/*
 * Holds the server's answer to handling new equipment as a one-byte error code, which is written
 * and read as the only field of the body.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// Reply to CgDealWithNewEquipment. Error holds an InventoryManager.DealWithPendingEquipmentResult
/// value (0 success).
/// </summary>
public class GcDealWithNewEquipmentResult : AbstractNetMessage
{
    public GcDealWithNewEquipmentResult() { }

    public GcDealWithNewEquipmentResult(byte Error)
    {
        this.Error = Error;
    }

    public byte Error { get; set; }

    public override short Type
    {
        // 168 is the code this reply is matched by when it is read.
        get { return 168; }
    }

    public override string TypeName
    {
        get { return "GC_DEAL_WITH_NEW_EQUIPMENT_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        // Nothing is nested, so every local code throws.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        // A byte limits the code to 0 to 255; ReadImpl reads it back unchanged.
        MessageUtil.WriteByte(buffer, Error);
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        Error = MessageUtil.ReadByte(buffer);
    }

    public override bool Equals(object obj)
    {
        GcDealWithNewEquipmentResult p = obj as GcDealWithNewEquipmentResult;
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
        // Example: Error 0 prints "GcDealWithNewEquipmentResult [Error = 0]".
        builder.Append("GcDealWithNewEquipmentResult [");
        builder.Append("Error = ");
        builder.Append(Error);
        builder.Append("]");
        return builder.ToString();
    }
}

}
