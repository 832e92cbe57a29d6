/*
 * Carries a clan member list together with an IsSelf flag. WriteImpl writes the flag first and
 * then the PlayerInfoMacro array as an Int32 count followed by its elements, with -1 for a null
 * array. ReadImpl reads them in the same order, so the count is read only after the flag has been
 * consumed, and changing either side alone would misalign the buffer.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClanMemeberList : AbstractNetMessage
{
    public GcClanMemeberList() { }
    
    public GcClanMemeberList(bool IsSelf, PlayerInfoMacro[] PlayerList)
    {
        this.IsSelf = IsSelf;
        this.PlayerList = PlayerList;
    }
    
    public bool IsSelf { get; set; }
    
    public PlayerInfoMacro[] PlayerList { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 314; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAN_MEMEBER_LIST"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        // The flag comes before the list count; ReadImpl depends on this position.
        MessageUtil.WriteBool(buffer, IsSelf);
        if (PlayerList == null)
        {
            // -1 stands for a null PlayerList, while an empty list writes 0.
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, PlayerList.Length);
            foreach (var Player in PlayerList)
            {
                MessageUtil.WriteMacro(buffer, Player);
            }
        }
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        IsSelf = MessageUtil.ReadBool(buffer);
        int PlayerListLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves PlayerList as it was, null on a fresh instance; for example, a
        // count of 2 reads two macros into a new array.
        if (PlayerListLength >= 0)
        {
            PlayerList = new PlayerInfoMacro[PlayerListLength];
            for (int i = 0; i < PlayerListLength; i++)
            {
                // The cast throws InvalidCastException if ReadMacro returns something other than a
                // PlayerInfoMacro.
                PlayerList[i] = (PlayerInfoMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClanMemeberList p = obj as GcClanMemeberList;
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
        builder.Append("GcClanMemeberList [");
        builder.Append("IsSelf = ");
        builder.Append(IsSelf);
        builder.Append(", ");
        builder.Append("PlayerList = ");
        builder.Append(PlayerList);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
