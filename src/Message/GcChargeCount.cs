/*
 * Carries a single Int32 count, written and read through MessageUtil as the message's only field.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcChargeCount : AbstractNetMessage
{
    public GcChargeCount() { }
    
    public GcChargeCount(int Count)
    {
        this.Count = Count;
    }
    
    public int Count { get; set; }
    
    
    public override short Type
    {
        // Wire type code, paired with TypeName.
        get { return 414; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CHARGE_COUNT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteInt32(buffer, Count);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        // The body is one Int32, so reading consumes exactly what WriteImpl produced.
        Count = MessageUtil.ReadInt32(buffer);
    }
    
    public override bool Equals(object obj)
    {
        GcChargeCount p = obj as GcChargeCount;
        // Null or a different message type returns false.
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
        builder.Append("GcChargeCount [");
        builder.Append("Count = ");
        builder.Append(Count);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
