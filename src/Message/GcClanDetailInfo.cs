/*
 * Carries a clan detail reply: a success flag, one ClanInfoMacro and an array of PlayerInfoMacro
 * entries. The single macro is written directly, while the array is written as an Int32 count
 * followed by its elements, with -1 standing for a null array. ReadImpl reads the flag, the macro,
 * the count and then the elements in that same order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClanDetailInfo : AbstractNetMessage
{
    public GcClanDetailInfo() { }
    
    public GcClanDetailInfo(bool Result, ClanInfoMacro ClanInfo, PlayerInfoMacro[] PlayerList)
    {
        this.Result = Result;
        this.ClanInfo = ClanInfo;
        this.PlayerList = PlayerList;
    }
    
    public bool Result { get; set; }
    
    public ClanInfoMacro ClanInfo { get; set; }
    
    public PlayerInfoMacro[] PlayerList { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 328; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAN_DETAIL_INFO"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteBool(buffer, Result);
        // ClanInfo is written before the player count, so the reader has to consume the whole
        // macro before it can find that count.
        MessageUtil.WriteMacro(buffer, ClanInfo);
        if (PlayerList == null)
        {
            // -1 marks a null PlayerList, so it can be told apart from an empty list, which writes
            // 0.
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
        Result = MessageUtil.ReadBool(buffer);
        // The cast throws InvalidCastException if the macro read is not a ClanInfoMacro.
        ClanInfo = (ClanInfoMacro)MessageUtil.ReadMacro(buffer);
        int PlayerListLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves PlayerList as it was, which is null on a fresh instance; for
        // example, a count of 2 allocates two slots and reads two macros.
        if (PlayerListLength >= 0)
        {
            PlayerList = new PlayerInfoMacro[PlayerListLength];
            for (int i = 0; i < PlayerListLength; i++)
            {
                PlayerList[i] = (PlayerInfoMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClanDetailInfo p = obj as GcClanDetailInfo;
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
        builder.Append("GcClanDetailInfo [");
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append(", ");
        builder.Append("ClanInfo = ");
        builder.Append(ClanInfo);
        builder.Append(", ");
        builder.Append("PlayerList = ");
        builder.Append(PlayerList);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
