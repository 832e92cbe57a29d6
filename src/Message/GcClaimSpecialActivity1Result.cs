/*
 * Carries a single success flag for a special-activity claim, serialized through MessageUtil as
 * the only field in the body.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClaimSpecialActivity1Result : AbstractNetMessage
{
    public GcClaimSpecialActivity1Result() { }
    
    public GcClaimSpecialActivity1Result(bool Succ)
    {
        this.Succ = Succ;
    }
    
    public bool Succ { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 862; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAIM_SPECIAL_ACTIVITY1_RESULT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteBool(buffer, Succ);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        // One bool makes up the whole body, so this read matches WriteImpl exactly.
        Succ = MessageUtil.ReadBool(buffer);
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClaimSpecialActivity1Result p = obj as GcClaimSpecialActivity1Result;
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
        builder.Append("GcClaimSpecialActivity1Result [");
        builder.Append("Succ = ");
        builder.Append(Succ);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
