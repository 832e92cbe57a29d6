/*
 * Carries updated clan member information as an array of PlayerInfoMacro entries, the only field
 * in the body. WriteImpl writes an Int32 count and then each macro, writing -1 in place of the
 * count when the array is null. ReadImpl reads that count and then fills a new array of the same
 * length with macros taken from the buffer.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClanMemberInfoUpdated : AbstractNetMessage
{
    public GcClanMemberInfoUpdated() { }
    
    public GcClanMemberInfoUpdated(PlayerInfoMacro[] PlayerList)
    {
        this.PlayerList = PlayerList;
    }
    
    public PlayerInfoMacro[] PlayerList { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 321; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAN_MEMBER_INFO_UPDATED"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        if (PlayerList == null)
        {
            // -1 marks a null PlayerList so the reader can tell it apart from an empty one, which
            // writes 0.
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, PlayerList.Length);
            foreach (var Player in PlayerList)
            {
                // Example: a list of three players writes the count 3, followed by three macros
                // through WriteMacro.
                MessageUtil.WriteMacro(buffer, Player);
            }
        }
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        int PlayerListLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves PlayerList unchanged, which is null on a fresh instance; a count
        // of 0 gives an empty array.
        if (PlayerListLength >= 0)
        {
            PlayerList = new PlayerInfoMacro[PlayerListLength];
            for (int i = 0; i < PlayerListLength; i++)
            {
                // The cast throws InvalidCastException if the macro read is not a PlayerInfoMacro.
                PlayerList[i] = (PlayerInfoMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClanMemberInfoUpdated p = obj as GcClanMemberInfoUpdated;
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
        builder.Append("GcClanMemberInfoUpdated [");
        builder.Append("PlayerList = ");
        builder.Append(PlayerList);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
