/*
 * Carries the player's new crystal total from the server as a single Int32 body with no nested
 * records.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// The player's crystal count after the server changed it.
/// </summary>
public class GcCrystalUpdated : AbstractNetMessage
{
    public GcCrystalUpdated() { }

    public GcCrystalUpdated(int Crystal)
    {
        this.Crystal = Crystal;
    }

    public int Crystal { get; set; }

    public override short Type
    {
        // 501 is the code this message is recognised by on reading.
        get { return 501; }
    }

    public override string TypeName
    {
        get { return "GC_CRYSTAL_UPDATED"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        // No nested macro exists, so any local code throws.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        // The body is this one Int32, which ReadImpl reads back in the same place.
        MessageUtil.WriteInt32(buffer, Crystal);
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        Crystal = MessageUtil.ReadInt32(buffer);
    }

    public override bool Equals(object obj)
    {
        GcCrystalUpdated p = obj as GcCrystalUpdated;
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
        // Example: a total of 250 prints "GcCrystalUpdated [Crystal = 250]".
        builder.Append("GcCrystalUpdated [");
        builder.Append("Crystal = ");
        builder.Append(Crystal);
        builder.Append("]");
        return builder.ToString();
    }
}

}
