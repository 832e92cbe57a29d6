/*
 * Carries the outcome of a shield purchase: a success flag and two Int32 remaining-time values,
 * one for the shield and one for its purchase cooldown. WriteImpl and ReadImpl move these three
 * fields through MessageUtil in one fixed order, and the reader relies on that order to put each
 * value in the right place.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcBuyShieldResult : AbstractNetMessage
{
    public GcBuyShieldResult() { }
    
    public GcBuyShieldResult(bool Result, int ShieldLeftTime, int ShieldBuyCdLeftTime)
    {
        this.Result = Result;
        this.ShieldLeftTime = ShieldLeftTime;
        this.ShieldBuyCdLeftTime = ShieldBuyCdLeftTime;
    }
    
    public bool Result { get; set; }
    
    public int ShieldLeftTime { get; set; }
    
    public int ShieldBuyCdLeftTime { get; set; }
    
    
    public override short Type
    {
        get { return 161; } 
    }
    
    public override string TypeName
    {
        get { return "GC_BUY_SHIELD_RESULT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException with the requested type code; this message builds no
        // nested local type.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteBool(buffer, Result);
        // The two Int32 values are written back to back with no tag, so only their position tells
        // them apart; ReadImpl has to stay in step.
        MessageUtil.WriteInt32(buffer, ShieldLeftTime);
        MessageUtil.WriteInt32(buffer, ShieldBuyCdLeftTime);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        Result = MessageUtil.ReadBool(buffer);
        ShieldLeftTime = MessageUtil.ReadInt32(buffer);
        ShieldBuyCdLeftTime = MessageUtil.ReadInt32(buffer);
    }
    
    public override bool Equals(object obj)
    {
        GcBuyShieldResult p = obj as GcBuyShieldResult;
        // Null and objects of other types both fail the `as` cast and return false.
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
        builder.Append("GcBuyShieldResult [");
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append(", ");
        builder.Append("ShieldLeftTime = ");
        builder.Append(ShieldLeftTime);
        builder.Append(", ");
        builder.Append("ShieldBuyCdLeftTime = ");
        builder.Append(ShieldBuyCdLeftTime);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
