/*
 * Sends the player's pending equipment list to the client as message code 206. WriteImpl writes an
 * int32 count and then each UntreatedEquipMacro into the buffer, or only the NEG_INT_ONE count
 * when the array is null, and ReadImpl mirrors that layout. Both methods must keep the same field
 * order for the two ends to agree.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// Reply to CgGetEquipment: every pending (untreated) equipment of the player. A null array
/// clears the pending lists.
/// </summary>
public class GcGetEquipment : AbstractNetMessage
{
    public GcGetEquipment() { }

    /// <summary>
    /// The array is stored as passed, not copied.
    /// </summary>
    public GcGetEquipment(UntreatedEquipMacro[] UntreatedEquipment)
    {
        this.UntreatedEquipment = UntreatedEquipment;
    }

    public UntreatedEquipMacro[] UntreatedEquipment { get; set; }

    public override short Type
    {
        get { return 206; }
    }

    public override string TypeName
    {
        get { return "GC_GET_EQUIPMENT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        if (UntreatedEquipment == null)
        {
            MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, UntreatedEquipment.Length);
            foreach (UntreatedEquipMacro _element in UntreatedEquipment)
            {
                MessageUtil.WriteMacro(buffer, _element);
            }
        }
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        int _UntreatedEquipmentLength = MessageUtil.ReadInt32(buffer);
        // A negative count skips the allocation and leaves UntreatedEquipment as it was; a count
        // of 0 gives an empty array, which is distinct from null.
        if (_UntreatedEquipmentLength >= 0)
        {
            UntreatedEquipment = new UntreatedEquipMacro[_UntreatedEquipmentLength];
            for (int _index = 0; _index < _UntreatedEquipmentLength; ++_index)
            {
                UntreatedEquipment[_index] = (UntreatedEquipMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }

    public override bool Equals(object obj)
    {
        GcGetEquipment p = obj as GcGetEquipment;
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        // Returns 17 for every instance, as no field is appended.
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcGetEquipment [");
        builder.Append("UntreatedEquipment = ");
        // Appending the array shows its type name, not its elements.
        builder.Append(UntreatedEquipment);
        builder.Append("]");
        return builder.ToString();
    }
}

}
