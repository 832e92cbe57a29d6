/*
 * Carries a bind-user-password reply made of a success flag and an error-code string, serialized
 * through MessageUtil into a RudpBuffer. WriteImpl and ReadImpl handle the same two fields in the
 * same order, so a message written by one side reads back field for field on the other.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcBindUserPassword : AbstractNetMessage
{
    public GcBindUserPassword() { }
    
    public GcBindUserPassword(bool Result, string Errorcode)
    {
        this.Result = Result;
        this.Errorcode = Errorcode;
    }
    
    public bool Result { get; set; }
    
    public string Errorcode { get; set; }
    
    
    public override short Type
    {
        // Wire type code for this message, reported together with TypeName.
        get { return 135; } 
    }
    
    public override string TypeName
    {
        get { return "GC_BIND_USER_PASSWORD"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code, so no nested local
        // type can be built through this message.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteBool(buffer, Result);
        MessageUtil.WriteString(buffer, Errorcode);
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        // Reads follow the write order, bool first and then the string; swapping them would
        // misparse the buffer.
        Result = MessageUtil.ReadBool(buffer);
        Errorcode = MessageUtil.ReadString(buffer);
    }
    
    public override bool Equals(object obj)
    {
        GcBindUserPassword p = obj as GcBindUserPassword;
        // The `as` cast yields null both for a null argument and for any other type, so both cases
        // return false.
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
        builder.Append("GcBindUserPassword [");
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append(", ");
        builder.Append("Errorcode = ");
        builder.Append(Errorcode);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
