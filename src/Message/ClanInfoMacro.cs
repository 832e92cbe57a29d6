/*
 * Carries a clan summary as a message macro: a long id, a name, a byte icon type, player and fame
 * counts, join settings, last and current rank, and a description. WriteImpl writes the ten
 * properties into a Rudp.RudpBuffer through MessageUtil, and ReadImpl reads them back in the same
 * order and widths, so both lists must change together. There are no nested macros or arrays, so
 * the only fields without a fixed width are the two strings. ToString lists every property for
 * logging.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	public class ClanInfoMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public ClanInfoMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public ClanInfoMacro(long ClanId, string ClanName, byte ClanIconType, int PlayerCount, int JoinCondation, int FameToJoin, int TotalFame, int LastRank, int CurrentRank, string Description)
	    {
	        // Values are assigned straight from the arguments with no checks; negative counts or
	        // ranks are stored as given.
	        this.ClanId = ClanId;
	        this.ClanName = ClanName;
	        this.ClanIconType = ClanIconType;
	        this.PlayerCount = PlayerCount;
	        this.JoinCondation = JoinCondation;
	        this.FameToJoin = FameToJoin;
	        this.TotalFame = TotalFame;
	        this.LastRank = LastRank;
	        this.CurrentRank = CurrentRank;
	        this.Description = Description;
	    }
	    
	    
	            
	    /// <summary>
	    /// ClanId
	    /// </summary>
	    public long ClanId { get; set; }
	            
	    /// <summary>
	    /// ClanName
	    /// </summary>
	    public string ClanName { get; set; }
	            
	    /// <summary>
	    /// ClanIconType
	    /// </summary>
	    public byte ClanIconType { get; set; }
	            
	    /// <summary>
	    /// PlayerCount
	    /// </summary>
	    public int PlayerCount { get; set; }
	            
	    /// <summary>
	    /// JoinCondation
	    /// </summary>
	    public int JoinCondation { get; set; }
	            
	    /// <summary>
	    /// FameToJoin
	    /// </summary>
	    public int FameToJoin { get; set; }
	            
	    /// <summary>
	    /// TotalFame
	    /// </summary>
	    public int TotalFame { get; set; }
	            
	    /// <summary>
	    /// LastRank
	    /// </summary>
	    public int LastRank { get; set; }
	            
	    /// <summary>
	    /// CurrentRank
	    /// </summary>
	    public int CurrentRank { get; set; }
	            
	    /// <summary>
	    /// Description
	    /// </summary>
	    public string Description { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 120; each macro class in this namespace returns
	            // its own constant.
	            return (short) 120;
	        }
	    }
	    
	    /// <summary>
	    /// create local macro
	    /// </summary>
	    protected override AbstractMacro NewLocal(short type)
	    {
	        // No local types exist here, so every call throws with the requested number in the
	        // message.
	        throw new ArgumentException("local " + type + "'s class does not exist");        
	    }
	    
	    /// <summary>
	    /// write impl
	    /// </summary>
	    public override void WriteImpl(Rudp.RudpBuffer buffer)
	    {
	        // Layout is Int64, string, byte, six Int32, string, and ReadImpl mirrors this order
	        // exactly.
	        MessageUtil.WriteInt64(buffer, ClanId);
	        MessageUtil.WriteString(buffer, ClanName);
	        // ClanIconType goes out as a single byte, so only values 0 to 255 can be carried.
	        MessageUtil.WriteByte(buffer, ClanIconType);
	        MessageUtil.WriteInt32(buffer, PlayerCount);
	        MessageUtil.WriteInt32(buffer, JoinCondation);
	        MessageUtil.WriteInt32(buffer, FameToJoin);
	        MessageUtil.WriteInt32(buffer, TotalFame);
	        MessageUtil.WriteInt32(buffer, LastRank);
	        MessageUtil.WriteInt32(buffer, CurrentRank);
	        MessageUtil.WriteString(buffer, Description);
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        // Reads must follow WriteImpl's order; reading an Int32 where the byte was written
	        // would shift every later field, including Description.
	        ClanId = MessageUtil.ReadInt64(buffer);
	        ClanName = MessageUtil.ReadString(buffer);
	        ClanIconType = MessageUtil.ReadByte(buffer);
	        PlayerCount = MessageUtil.ReadInt32(buffer);
	        JoinCondation = MessageUtil.ReadInt32(buffer);
	        FameToJoin = MessageUtil.ReadInt32(buffer);
	        TotalFame = MessageUtil.ReadInt32(buffer);
	        LastRank = MessageUtil.ReadInt32(buffer);
	        CurrentRank = MessageUtil.ReadInt32(buffer);
	        Description = MessageUtil.ReadString(buffer);
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null for a null argument or any other type, so both return false.
	        ClanInfoMacro tmp = obj as ClanInfoMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        bool isEquals = true;
	              
	        isEquals &= new EqualsBuilder().IsEquals;
	              
	        return isEquals;
	    }
	    
	    /// <summary>
	    /// override hashCode
	    /// </summary>
	    public override int GetHashCode()
	    {
	        return new HashCodeBuilder().HashCode;
	    }

	    /// <summary>
	    /// override toString
	    /// </summary>
	    public override string ToString()
	    {
	        // Produces text such as "ClanInfoMacro [ClanId = 5, ClanName = ..., ...]"; a null
	        // string appends nothing after its label.
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("ClanInfoMacro [");
	        
	        sb.Append("ClanId = ");
	        sb.Append(ClanId);
	        sb.Append(", ");
	        sb.Append("ClanName = ");
	        sb.Append(ClanName);
	        sb.Append(", ");
	        sb.Append("ClanIconType = ");
	        // A byte is appended as its decimal number, so 3 appears as "3", not as a character.
	        sb.Append(ClanIconType);
	        sb.Append(", ");
	        sb.Append("PlayerCount = ");
	        sb.Append(PlayerCount);
	        sb.Append(", ");
	        sb.Append("JoinCondation = ");
	        sb.Append(JoinCondation);
	        sb.Append(", ");
	        sb.Append("FameToJoin = ");
	        sb.Append(FameToJoin);
	        sb.Append(", ");
	        sb.Append("TotalFame = ");
	        sb.Append(TotalFame);
	        sb.Append(", ");
	        sb.Append("LastRank = ");
	        sb.Append(LastRank);
	        sb.Append(", ");
	        sb.Append("CurrentRank = ");
	        sb.Append(CurrentRank);
	        sb.Append(", ");
	        sb.Append("Description = ");
	        sb.Append(Description);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
