/*
 * Carries one clan event as a message macro: the acting player, an operation byte, current and
 * maximum counts, a server time, a target player, and an array of AllianceTroopMacro entries.
 * WriteImpl writes the eleven properties into a Rudp.RudpBuffer through MessageUtil. The array
 * comes last as an Int32 count plus one macro per element, or -1 for a null array. ReadImpl reads
 * everything in the same order and sizes the array from that count. Equals compares all eleven
 * properties, the array through EqualsBuilder.ArrayEquals, and ToString lists them.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	public class ClanMessageEventMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public ClanMessageEventMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public ClanMessageEventMacro(long SourcePlayerId, string SourcePlayerName, int SourcePlayerLevel, int SourcePlayerTitle, byte OpertionType, int CurCount, int MaxCount, long MsgTimeInServer, long TargetPlayerId, string TargetPlayerName, AllianceTroopMacro[] TroopTypeList)
	    {
	        // TroopTypeList is stored by reference, so edits to the caller's array afterwards show
	        // up here.
	        this.SourcePlayerId = SourcePlayerId;
	        this.SourcePlayerName = SourcePlayerName;
	        this.SourcePlayerLevel = SourcePlayerLevel;
	        this.SourcePlayerTitle = SourcePlayerTitle;
	        this.OpertionType = OpertionType;
	        this.CurCount = CurCount;
	        this.MaxCount = MaxCount;
	        this.MsgTimeInServer = MsgTimeInServer;
	        this.TargetPlayerId = TargetPlayerId;
	        this.TargetPlayerName = TargetPlayerName;
	        this.TroopTypeList = TroopTypeList;
	    }
	    
	    
	            
	    /// <summary>
	    /// SourcePlayerId
	    /// </summary>
	    public long SourcePlayerId { get; set; }
	            
	    /// <summary>
	    /// SourcePlayerName
	    /// </summary>
	    public string SourcePlayerName { get; set; }
	            
	    /// <summary>
	    /// SourcePlayerLevel
	    /// </summary>
	    public int SourcePlayerLevel { get; set; }
	            
	    /// <summary>
	    /// SourcePlayerTitle
	    /// </summary>
	    public int SourcePlayerTitle { get; set; }
	            
	    /// <summary>
	    /// OpertionType
	    /// </summary>
	    public byte OpertionType { get; set; }
	            
	    /// <summary>
	    /// CurCount
	    /// </summary>
	    public int CurCount { get; set; }
	            
	    /// <summary>
	    /// MaxCount
	    /// </summary>
	    public int MaxCount { get; set; }
	            
	    /// <summary>
	    /// MsgTimeInServer
	    /// </summary>
	    public long MsgTimeInServer { get; set; }
	            
	    /// <summary>
	    /// TargetPlayerId
	    /// </summary>
	    public long TargetPlayerId { get; set; }
	            
	    /// <summary>
	    /// TargetPlayerName
	    /// </summary>
	    public string TargetPlayerName { get; set; }
	            
	    /// <summary>
	    /// TroopTypeList
	    /// </summary>
	    public AllianceTroopMacro[] TroopTypeList { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 134; each macro class in this namespace returns
	            // its own constant.
	            return (short) 134;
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
	        // The sender block matches ClanMessageChatMacro's order, then come the operation byte,
	        // both counts, the time and the target.
	        MessageUtil.WriteInt64(buffer, SourcePlayerId);
	        MessageUtil.WriteString(buffer, SourcePlayerName);
	        MessageUtil.WriteInt32(buffer, SourcePlayerLevel);
	        MessageUtil.WriteInt32(buffer, SourcePlayerTitle);
	        // OpertionType goes out as one byte, so only 0 to 255 can be carried.
	        MessageUtil.WriteByte(buffer, OpertionType);
	        MessageUtil.WriteInt32(buffer, CurCount);
	        MessageUtil.WriteInt32(buffer, MaxCount);
	        MessageUtil.WriteInt64(buffer, MsgTimeInServer);
	        MessageUtil.WriteInt64(buffer, TargetPlayerId);
	        MessageUtil.WriteString(buffer, TargetPlayerName);
	        
	        // A null list is written as -1 with no elements, keeping it distinct from an empty
	        // list written as 0.
	        if (TroopTypeList == null)
	        {
	            MessageUtil.WriteInt32(buffer, -1);
	        }
	        else
	        {
	            // With three troops the buffer holds 3 followed by three macros.
	            MessageUtil.WriteInt32(buffer, TroopTypeList.Length);
	            foreach (AllianceTroopMacro v in TroopTypeList)
	            {
	                MessageUtil.WriteMacro(buffer, v);
	            }        
	        }
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        // Mirrors WriteImpl; one read of the wrong width would misplace the count and every
	        // troop macro after it.
	        SourcePlayerId = MessageUtil.ReadInt64(buffer);
	        SourcePlayerName = MessageUtil.ReadString(buffer);
	        SourcePlayerLevel = MessageUtil.ReadInt32(buffer);
	        SourcePlayerTitle = MessageUtil.ReadInt32(buffer);
	        OpertionType = MessageUtil.ReadByte(buffer);
	        CurCount = MessageUtil.ReadInt32(buffer);
	        MaxCount = MessageUtil.ReadInt32(buffer);
	        MsgTimeInServer = MessageUtil.ReadInt64(buffer);
	        TargetPlayerId = MessageUtil.ReadInt64(buffer);
	        TargetPlayerName = MessageUtil.ReadString(buffer);
	        {
	            // Braces scope count to this block; it gives how many troop macros follow.
	            int count = MessageUtil.ReadInt32(buffer);
	            // A negative count skips allocation and leaves TroopTypeList as it was, null on a
	            // fresh instance and the old array on a reused one.
	            if (count >= 0)
	            {
	                TroopTypeList = new AllianceTroopMacro[count];
	                for (int i = 0; i < count; ++i)
	                {
	                    // Each element is cast to AllianceTroopMacro; a macro of another class
	                    // throws InvalidCastException partway through the list.
	                    TroopTypeList[i] = (AllianceTroopMacro)MessageUtil.ReadMacro(buffer);
	                }
	            }
	        }
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null for a null argument or any other type, so both return false.
	        ClanMessageEventMacro tmp = obj as ClanMessageEventMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        bool isEquals = true;
	              
	        // &= keeps evaluating after a mismatch, so every comparison runs and the result is
	        // true only if all are true.
	        isEquals &= new EqualsBuilder().IsEquals;
	        isEquals &= SourcePlayerId == tmp.SourcePlayerId;
	        // String == compares contents ordinally and treats two nulls as equal.
	        isEquals &= SourcePlayerName == tmp.SourcePlayerName;
	        isEquals &= SourcePlayerLevel == tmp.SourcePlayerLevel;
	        isEquals &= SourcePlayerTitle == tmp.SourcePlayerTitle;
	        isEquals &= OpertionType == tmp.OpertionType;
	        isEquals &= CurCount == tmp.CurCount;
	        isEquals &= MaxCount == tmp.MaxCount;
	        isEquals &= MsgTimeInServer == tmp.MsgTimeInServer;
	        isEquals &= TargetPlayerId == tmp.TargetPlayerId;
	        isEquals &= TargetPlayerName == tmp.TargetPlayerName;
	        // The array goes through EqualsBuilder.ArrayEquals instead of ==, which on arrays
	        // compares references only.
	        isEquals &= EqualsBuilder.ArrayEquals(TroopTypeList, tmp.TroopTypeList);
	              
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
	        // Produces text such as "ClanMessageEventMacro [SourcePlayerId = 9, ..., TroopTypeList
	        // = ...]".
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("ClanMessageEventMacro [");
	        
	        sb.Append("SourcePlayerId = ");
	        sb.Append(SourcePlayerId);
	        sb.Append(", ");
	        sb.Append("SourcePlayerName = ");
	        sb.Append(SourcePlayerName);
	        sb.Append(", ");
	        sb.Append("SourcePlayerLevel = ");
	        sb.Append(SourcePlayerLevel);
	        sb.Append(", ");
	        sb.Append("SourcePlayerTitle = ");
	        sb.Append(SourcePlayerTitle);
	        sb.Append(", ");
	        sb.Append("OpertionType = ");
	        sb.Append(OpertionType);
	        sb.Append(", ");
	        sb.Append("CurCount = ");
	        sb.Append(CurCount);
	        sb.Append(", ");
	        sb.Append("MaxCount = ");
	        sb.Append(MaxCount);
	        sb.Append(", ");
	        sb.Append("MsgTimeInServer = ");
	        sb.Append(MsgTimeInServer);
	        sb.Append(", ");
	        sb.Append("TargetPlayerId = ");
	        sb.Append(TargetPlayerId);
	        sb.Append(", ");
	        sb.Append("TargetPlayerName = ");
	        sb.Append(TargetPlayerName);
	        sb.Append(", ");
	        sb.Append("TroopTypeList = ");
	        // Append on an array writes its type name, such as "Message.AllianceTroopMacro[]", not
	        // the elements; a null array adds nothing.
	        sb.Append(TroopTypeList);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
