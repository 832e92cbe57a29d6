/*
 * Carries the result of claiming an activity bonus: the Int32 id that was claimed, a success flag
 * and an Int32 error code. WriteImpl and ReadImpl process these fields in the same order, int,
 * bool, int, and the reader relies on that order because the two Int32 fields cannot be told apart
 * on the wire.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClaimActivityBonusResult : AbstractNetMessage
{
    public GcClaimActivityBonusResult() { }
    
    public GcClaimActivityBonusResult(int Id, bool Succ, int ErrorCode)
    {
        this.Id = Id;
        this.Succ = Succ;
        this.ErrorCode = ErrorCode;
    }
    
    public int Id { get; set; }
    
    public bool Succ { get; set; }
    
    public int ErrorCode { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 857; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAIM_ACTIVITY_BONUS_RESULT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteInt32(buffer, Id);
        // Succ sits between the two Int32 fields; moving it here without changing ReadImpl would
        // swap how Id and ErrorCode are decoded.
        MessageUtil.WriteBool(buffer, Succ);
        MessageUtil.WriteInt32(buffer, ErrorCode);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        Id = MessageUtil.ReadInt32(buffer);
        // Mirrors WriteImpl exactly: Id, then Succ, then ErrorCode.
        Succ = MessageUtil.ReadBool(buffer);
        ErrorCode = MessageUtil.ReadInt32(buffer);
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types both fail the cast and return false.
        GcClaimActivityBonusResult p = obj as GcClaimActivityBonusResult;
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
        builder.Append("GcClaimActivityBonusResult [");
        builder.Append("Id = ");
        builder.Append(Id);
        builder.Append(", ");
        builder.Append("Succ = ");
        builder.Append(Succ);
        builder.Append(", ");
        builder.Append("ErrorCode = ");
        builder.Append(ErrorCode);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
