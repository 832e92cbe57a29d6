/*
 * Carries two buff change lists: BuffMacro entries that were added or updated, and int values that
 * were removed. Each array goes on the wire as an Int32 count followed by its elements, with -1 as
 * the count for a null array. ReadImpl reverses this in the same order, so the second array's
 * count is found only after every macro of the first array has been consumed.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcBuffUpdatedList : AbstractNetMessage
{
    public GcBuffUpdatedList() { }
    
    public GcBuffUpdatedList(BuffMacro[] AddedOrUpdatedArray, int[] RemovedArray)
    {
        this.AddedOrUpdatedArray = AddedOrUpdatedArray;
        this.RemovedArray = RemovedArray;
    }
    
    public BuffMacro[] AddedOrUpdatedArray { get; set; }
    
    public int[] RemovedArray { get; set; }
    
    
    public override short Type
    {
        get { return 1002; } 
    }
    
    public override string TypeName
    {
        get { return "GC_BUFF_UPDATED_LIST"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        if (AddedOrUpdatedArray == null)
        {
            // -1 marks a null array so the reader can tell it apart from an empty one, which
            // writes a count of 0.
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, AddedOrUpdatedArray.Length);
            foreach (var AddedOrUpdate in AddedOrUpdatedArray)
            {
                // Each element goes through WriteMacro, so the reader has to take it back with
                // ReadMacro to stay aligned.
                MessageUtil.WriteMacro(buffer, AddedOrUpdate);
            }
        }
        if (RemovedArray == null)
        {
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, RemovedArray.Length);
            foreach (var Removed in RemovedArray)
            {
                // Example: RemovedArray {7, 9} writes 2, 7, 9, while a null array writes only -1.
                MessageUtil.WriteInt32(buffer, Removed);
            }
        }
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        int AddedOrUpdatedArrayLength = MessageUtil.ReadInt32(buffer);
        // A negative count skips allocation and leaves AddedOrUpdatedArray as it was, which is
        // null on a fresh instance; a count of 0 gives an empty array.
        if (AddedOrUpdatedArrayLength >= 0)
        {
            AddedOrUpdatedArray = new BuffMacro[AddedOrUpdatedArrayLength];
            for (int i = 0; i < AddedOrUpdatedArrayLength; i++)
            {
                // The cast throws InvalidCastException if ReadMacro returns a macro that is not a
                // BuffMacro.
                AddedOrUpdatedArray[i] = (BuffMacro)MessageUtil.ReadMacro(buffer);
            }
        }
        // This count sits right after the last macro of the first array, so the loop above must
        // consume exactly that many entries.
        int RemovedArrayLength = MessageUtil.ReadInt32(buffer);
        if (RemovedArrayLength >= 0)
        {
            RemovedArray = new int[RemovedArrayLength];
            for (int i = 0; i < RemovedArrayLength; i++)
            {
                RemovedArray[i] = MessageUtil.ReadInt32(buffer);
            }
        }
    }
    
    public override bool Equals(object obj)
    {
        GcBuffUpdatedList p = obj as GcBuffUpdatedList;
        if (p == null)
        {
            return false;
        }
        
        bool isEqu = new EqualsBuilder().IsEquals;
        
        return isEqu;
    }

    public override int GetHashCode()
    {
        int code = new HashCodeBuilder().HashCode;
        
        return code;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcBuffUpdatedList [");
        builder.Append("AddedOrUpdatedArray = ");
        builder.Append(AddedOrUpdatedArray);
        builder.Append(", ");
        builder.Append("RemovedArray = ");
        builder.Append(RemovedArray);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
