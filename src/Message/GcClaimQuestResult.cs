/*
 * Carries the result of claiming a quest: the Int32 quest id, a success flag and an Int32 error
 * code. WriteImpl and ReadImpl handle these fields in the same int, bool, int order, and since the
 * two Int32 fields carry no tag, that order alone decides which value becomes QuestId and which
 * becomes ErrorCode.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClaimQuestResult : AbstractNetMessage
{
    public GcClaimQuestResult() { }
    
    public GcClaimQuestResult(int QuestId, bool Succ, int ErrorCode)
    {
        this.QuestId = QuestId;
        this.Succ = Succ;
        this.ErrorCode = ErrorCode;
    }
    
    public int QuestId { get; set; }
    
    public bool Succ { get; set; }
    
    public int ErrorCode { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 605; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAIM_QUEST_RESULT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteInt32(buffer, QuestId);
        // Succ is placed between the two Int32 fields; ReadImpl has to keep the same position.
        MessageUtil.WriteBool(buffer, Succ);
        MessageUtil.WriteInt32(buffer, ErrorCode);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        QuestId = MessageUtil.ReadInt32(buffer);
        // Reads mirror WriteImpl: QuestId, Succ, ErrorCode.
        Succ = MessageUtil.ReadBool(buffer);
        ErrorCode = MessageUtil.ReadInt32(buffer);
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClaimQuestResult p = obj as GcClaimQuestResult;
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
        builder.Append("GcClaimQuestResult [");
        builder.Append("QuestId = ");
        builder.Append(QuestId);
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
