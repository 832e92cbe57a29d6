/*
 * Sends one nick name to the client as message code 154, written and read as a single string
 * through MessageUtil.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// Reply to CgGetNickNameNotLogin: the nick name kept for the asked pgid, null when there is none.
/// </summary>
public class GcGetNickNameNotLogin : AbstractNetMessage
{
    public GcGetNickNameNotLogin() { }

    public GcGetNickNameNotLogin(string NickName)
    {
        this.NickName = NickName;
    }

    public string NickName { get; set; }

    public override short Type
    {
        get { return 154; }
    }

    public override string TypeName
    {
        get { return "GC_GET_NICK_NAME_NOT_LOGIN"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        // NickName may be null and goes to WriteString unchanged.
        MessageUtil.WriteString(buffer, NickName);
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        // Reads the one string WriteImpl wrote; no other field follows.
        NickName = MessageUtil.ReadString(buffer);
    }

    public override bool Equals(object obj)
    {
        GcGetNickNameNotLogin p = obj as GcGetNickNameNotLogin;
        // Null, or an object of another class, compares unequal.
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        // Always 17, since no field is appended to the builder.
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcGetNickNameNotLogin [");
        builder.Append("NickName = ");
        // A null NickName appends nothing, which leaves "NickName = ]".
        builder.Append(NickName);
        builder.Append("]");
        return builder.ToString();
    }
}

}
