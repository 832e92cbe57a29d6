/*
 * Carries the clan donate state from server to client as one network message with type code 305.
 * WriteImpl writes RemainTime, then the Donate macros, then the DeleteList ids into a RudpBuffer
 * through MessageUtil. ReadImpl reads them back in the same order, so the two methods must change
 * together. Each array is written as an int32 count followed by its elements, and a null array as
 * the NEG_INT_ONE count.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// The clan donate requests: seconds until the player may ask for help again, the changed
/// requests and the target player ids whose requests are gone.
/// </summary>
public class GcDonateState : AbstractNetMessage
{
    public GcDonateState() { }

    /// <summary>
    /// Keeps the given arrays themselves, not copies, so later changes to them show up in what is
    /// written.
    /// </summary>
    public GcDonateState(int RemainTime, DonateMacro[] Donate, long[] DeleteList)
    {
        this.RemainTime = RemainTime;
        this.Donate = Donate;
        this.DeleteList = DeleteList;
    }

    public int RemainTime { get; set; }
    public DonateMacro[] Donate { get; set; }
    public long[] DeleteList { get; set; }

    public override short Type
    {
        get { return 305; }
    }

    public override string TypeName
    {
        get { return "GC_DONATE_STATE"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteInt32(buffer, RemainTime);
        // Example: two macros and a null DeleteList write RemainTime, the count 2, both macros,
        // and then the NEG_INT_ONE count.
        if (Donate == null)
        {
            MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, Donate.Length);
            foreach (DonateMacro _element in Donate)
            {
                MessageUtil.WriteMacro(buffer, _element);
            }
        }
        if (DeleteList == null)
        {
            MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, DeleteList.Length);
            foreach (long _element in DeleteList)
            {
                MessageUtil.WriteInt64(buffer, _element);
            }
        }
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        RemainTime = MessageUtil.ReadInt32(buffer);
        int _DonateLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves Donate untouched, so an instance that is read twice keeps its
        // earlier array instead of becoming null.
        if (_DonateLength >= 0)
        {
            Donate = new DonateMacro[_DonateLength];
            for (int _index = 0; _index < _DonateLength; ++_index)
            {
                // The cast throws InvalidCastException if the buffer holds a macro of another type
                // at this point.
                Donate[_index] = (DonateMacro)MessageUtil.ReadMacro(buffer);
            }
        }
        int _DeleteListLength = MessageUtil.ReadInt32(buffer);
        if (_DeleteListLength >= 0)
        {
            DeleteList = new long[_DeleteListLength];
            for (int _index = 0; _index < _DeleteListLength; ++_index)
            {
                DeleteList[_index] = MessageUtil.ReadInt64(buffer);
            }
        }
    }

    public override bool Equals(object obj)
    {
        GcDonateState p = obj as GcDonateState;
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        // Nothing is appended, so every instance returns the builder's starting value of 17.
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcDonateState [");
        builder.Append("RemainTime = ");
        builder.Append(RemainTime);
        builder.Append(", ");
        builder.Append("Donate = ");
        // An array appends its type name, not its elements, and a null one appends nothing.
        builder.Append(Donate);
        builder.Append(", ");
        builder.Append("DeleteList = ");
        builder.Append(DeleteList);
        builder.Append("]");
        return builder.ToString();
    }
}

}
