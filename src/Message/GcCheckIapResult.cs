/*
 * Reports the result of an Iap check: a success flag, a one-byte store type, an Int32 error code
 * and an Int64 timestamp. WriteImpl emits these fields in that order at mixed widths. ReadImpl has
 * to use the matching read call for each field, because reading the byte as an Int32, for example,
 * would shift every later field.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcCheckIapResult : AbstractNetMessage
{
    public GcCheckIapResult() { }
    
    public GcCheckIapResult(bool Result, byte StoreType, int ErrorCode, long Timestamp)
    {
        this.Result = Result;
        this.StoreType = StoreType;
        this.ErrorCode = ErrorCode;
        this.Timestamp = Timestamp;
    }
    
    public bool Result { get; set; }
    
    public byte StoreType { get; set; }
    
    public int ErrorCode { get; set; }
    
    public long Timestamp { get; set; }
    
    
    public override short Type
    {
        get { return 402; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CHECK_IAP_RESULT"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code; no nested local type
        // exists for this message.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteBool(buffer, Result);
        // StoreType is a single byte, so its values are limited to 0 through 255.
        MessageUtil.WriteByte(buffer, StoreType);
        MessageUtil.WriteInt32(buffer, ErrorCode);
        // Timestamp is written at the full Int64 width, the widest field in this body.
        MessageUtil.WriteInt64(buffer, Timestamp);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        Result = MessageUtil.ReadBool(buffer);
        // Each read matches the width that was written: Bool, Byte, Int32, Int64.
        StoreType = MessageUtil.ReadByte(buffer);
        ErrorCode = MessageUtil.ReadInt32(buffer);
        Timestamp = MessageUtil.ReadInt64(buffer);
    }
    
    public override bool Equals(object obj)
    {
        GcCheckIapResult p = obj as GcCheckIapResult;
        // Null or any other type fails the cast and returns false.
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
        builder.Append("GcCheckIapResult [");
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append(", ");
        builder.Append("StoreType = ");
        builder.Append(StoreType);
        builder.Append(", ");
        builder.Append("ErrorCode = ");
        builder.Append(ErrorCode);
        builder.Append(", ");
        builder.Append("Timestamp = ");
        builder.Append(Timestamp);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
