/*
 * Carries a single success flag for a continuous-login claim, written and read through MessageUtil
 * as the only field in the body.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClaimContinuousLoginResult : AbstractNetMessage
{
    public GcClaimContinuousLoginResult() { }
    
    public GcClaimContinuousLoginResult(bool Succ)
    {
        this.Succ = Succ;
    }
    
    public bool Succ { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 853; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAIM_CONTINUOUS_LOGIN_RESULT"; } 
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
        // The body is one bool, so this read consumes exactly what WriteImpl wrote.
        Succ = MessageUtil.ReadBool(buffer);
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClaimContinuousLoginResult p = obj as GcClaimContinuousLoginResult;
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
        builder.Append("GcClaimContinuousLoginResult [");
        builder.Append("Succ = ");
        builder.Append(Succ);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
