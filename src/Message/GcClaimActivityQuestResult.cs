/*
 * Carries the result of claiming an activity quest: an Int64 instance id, a success flag and an
 * Int32 error code. WriteImpl and ReadImpl handle these fields in one fixed order, and each field
 * has to be read at the same width it was written with for the later fields to line up.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClaimActivityQuestResult : AbstractNetMessage
{
    public GcClaimActivityQuestResult() { }
    
    public GcClaimActivityQuestResult(long InstId, bool Succ, int ErrorCode)
    {
        this.InstId = InstId;
        this.Succ = Succ;
        this.ErrorCode = ErrorCode;
    }
    
    public long InstId { get; set; }
    
    public bool Succ { get; set; }
    
    public int ErrorCode { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 655; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAIM_ACTIVITY_QUEST_RESULT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        // InstId is written as Int64, so the reader must use ReadInt64 for it and not ReadInt32.
        MessageUtil.WriteInt64(buffer, InstId);
        MessageUtil.WriteBool(buffer, Succ);
        MessageUtil.WriteInt32(buffer, ErrorCode);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        // Reads mirror the write order: Int64, bool, Int32.
        InstId = MessageUtil.ReadInt64(buffer);
        Succ = MessageUtil.ReadBool(buffer);
        ErrorCode = MessageUtil.ReadInt32(buffer);
    }
    
    public override bool Equals(object obj)
    {
        // Null or another type fails the cast and returns false.
        GcClaimActivityQuestResult p = obj as GcClaimActivityQuestResult;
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
        builder.Append("GcClaimActivityQuestResult [");
        builder.Append("InstId = ");
        builder.Append(InstId);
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
