/*
 * Carries a list of ClanInfoMacro entries as the only field in the body. WriteImpl writes an Int32
 * count followed by each macro, using -1 when the array is null. ReadImpl reads the count first
 * and then reads exactly that many macros back into a new array.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
public class GcClanList : AbstractNetMessage
{
    public GcClanList() { }
    
    public GcClanList(ClanInfoMacro[] ClanList)
    {
        this.ClanList = ClanList;
    }
    
    public ClanInfoMacro[] ClanList { get; set; }
    
    
    public override short Type
    {
        // Wire type code, reported together with TypeName.
        get { return 312; } 
    }
    
    public override string TypeName
    {
        get { return "GC_CLAN_LIST"; } 
    }
    
    protected override AbstractMacro NewLocal(short type)
    {
        // Every call throws ArgumentException naming the requested type code.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }
    
    public override void WriteImpl(RudpBuffer buffer)
    {
        if (ClanList == null)
        {
            // -1 distinguishes a null ClanList from an empty one, which writes a count of 0.
            MessageUtil.WriteInt32(buffer, -1);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, ClanList.Length);
            foreach (var Clan in ClanList)
            {
                MessageUtil.WriteMacro(buffer, Clan);
            }
        }
    }
    
    public override void ReadImpl(RudpBuffer buffer)
    {
        int ClanListLength = MessageUtil.ReadInt32(buffer);
        // A negative count skips allocation and leaves ClanList unchanged, so a fresh instance
        // keeps it null; a count of 0 yields an empty array.
        if (ClanListLength >= 0)
        {
            ClanList = new ClanInfoMacro[ClanListLength];
            for (int i = 0; i < ClanListLength; i++)
            {
                // The cast throws InvalidCastException if ReadMacro returns anything other than a
                // ClanInfoMacro.
                ClanList[i] = (ClanInfoMacro)MessageUtil.ReadMacro(buffer);
            }
        }
    }
    
    public override bool Equals(object obj)
    {
        // Null and other types fail the cast and return false.
        GcClanList p = obj as GcClanList;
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
        builder.Append("GcClanList [");
        builder.Append("ClanList = ");
        builder.Append(ClanList);
        builder.Append("]");
        
        return builder.ToString();
    }
}

}
