/*
 * Holds whether deleting an equipment from the bag succeeded, as a single bool that forms the
 * whole body.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// Reply to a delete of an equipment in the bag.
/// </summary>
public class GcDeleteEquipmentInBag : AbstractNetMessage
{
    public GcDeleteEquipmentInBag() { }

    public GcDeleteEquipmentInBag(bool Result)
    {
        this.Result = Result;
    }

    public bool Result { get; set; }

    public override short Type
    {
        // 170 identifies this reply on reading.
        get { return 170; }
    }

    public override string TypeName
    {
        get { return "GC_DELETE_EQUIPMENT_IN_BAG"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        // There is no nested macro, so any local code throws.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        // The bool is the only field, and ReadImpl reads it back with ReadBool in the same place.
        MessageUtil.WriteBool(buffer, Result);
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        Result = MessageUtil.ReadBool(buffer);
    }

    public override bool Equals(object obj)
    {
        GcDeleteEquipmentInBag p = obj as GcDeleteEquipmentInBag;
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
        builder.Append("GcDeleteEquipmentInBag [");
        // Example: a failed delete prints "GcDeleteEquipmentInBag [Result = False]".
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append("]");
        return builder.ToString();
    }
}

}
