/*
 * Carries one clan chat line as a message macro: the sender's id, name, level and title, the chat
 * text and a server time. WriteImpl and ReadImpl move these six values through a Rudp.RudpBuffer
 * via MessageUtil in the order long, string, Int32, Int32, string, long, and each must keep the
 * other's order. Equals compares all six values before folding in EqualsBuilder's result, and
 * ToString lists them.
 */
namespace Message
{
	using System;
	using System.Text;
	
	using Message;
	
	public class ClanMessageChatMacro : AbstractMacro
	{
	    /// <summary>
	    /// default constructor
	    /// </summary>
	    public ClanMessageChatMacro() 
	    {
	    }
	    
	    /// <summary>
	    /// constructor with all fields
	    /// </summary>
	    public ClanMessageChatMacro(long SourcePlayerId, string SourcePlayerName, int SourcePlayerLevel, int SourcePlayerTitle, string ChatText, long MsgTimeInServer)
	    {
	        // Values are stored as given; null strings are kept as null.
	        this.SourcePlayerId = SourcePlayerId;
	        this.SourcePlayerName = SourcePlayerName;
	        this.SourcePlayerLevel = SourcePlayerLevel;
	        this.SourcePlayerTitle = SourcePlayerTitle;
	        this.ChatText = ChatText;
	        this.MsgTimeInServer = MsgTimeInServer;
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
	    /// ChatText
	    /// </summary>
	    public string ChatText { get; set; }
	            
	    /// <summary>
	    /// MsgTimeInServer
	    /// </summary>
	    public long MsgTimeInServer { get; set; }
	            
	    #region AbstractMacro Members
	    
	    /// <summary>
	    /// type of the macro
	    /// </summary>
	    public override short MacroType
	    {
	        get
	        {
	            // This class reports the constant 121; each macro class in this namespace returns
	            // its own constant.
	            return (short) 121;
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
	        // The sender block comes first in the same order ClanMessageEventMacro uses (id, name,
	        // level, title), followed by the text and the time.
	        MessageUtil.WriteInt64(buffer, SourcePlayerId);
	        MessageUtil.WriteString(buffer, SourcePlayerName);
	        MessageUtil.WriteInt32(buffer, SourcePlayerLevel);
	        MessageUtil.WriteInt32(buffer, SourcePlayerTitle);
	        MessageUtil.WriteString(buffer, ChatText);
	        MessageUtil.WriteInt64(buffer, MsgTimeInServer);
	    }

	    /// <summary>
	    /// read impl
	    /// </summary>
	    public override void ReadImpl(Rudp.RudpBuffer buffer)
	    {
	        // Mirrors WriteImpl; the two strings sit between fixed-width fields, so reading them
	        // out of order would misplace both longs.
	        SourcePlayerId = MessageUtil.ReadInt64(buffer);
	        SourcePlayerName = MessageUtil.ReadString(buffer);
	        SourcePlayerLevel = MessageUtil.ReadInt32(buffer);
	        SourcePlayerTitle = MessageUtil.ReadInt32(buffer);
	        ChatText = MessageUtil.ReadString(buffer);
	        MsgTimeInServer = MessageUtil.ReadInt64(buffer);
	    }



	    /// <summary>
	    /// override equals
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        // as yields null for a null argument or any other type, so both return false.
	        ClanMessageChatMacro tmp = obj as ClanMessageChatMacro;
	        if (tmp == null)
	        {
	            return false;
	        }

	        // &= does not short-circuit, so every property is compared even after a mismatch.
	        bool isEquals = true;
	        isEquals &= SourcePlayerId == tmp.SourcePlayerId;
	        // Static string.Equals compares ordinally, accepts null on either side and is true
	        // when both are null.
	        isEquals &= string.Equals(SourcePlayerName, tmp.SourcePlayerName);
	        isEquals &= SourcePlayerLevel == tmp.SourcePlayerLevel;
	        isEquals &= SourcePlayerTitle == tmp.SourcePlayerTitle;
	        isEquals &= string.Equals(ChatText, tmp.ChatText);
	        isEquals &= MsgTimeInServer == tmp.MsgTimeInServer;
	              
	        // Since &= is order-independent, folding this in after the field checks gives the same
	        // result as folding it in first.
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
	        // Produces text such as "ClanMessageChatMacro [SourcePlayerId = 9, ...,
	        // MsgTimeInServer = ...]".
	        StringBuilder sb = new StringBuilder();
	        
	        sb.Append("ClanMessageChatMacro [");
	        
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
	        sb.Append("ChatText = ");
	        sb.Append(ChatText);
	        sb.Append(", ");
	        sb.Append("MsgTimeInServer = ");
	        sb.Append(MsgTimeInServer);
	        
	        sb.Append("]");
	    
	        return sb.ToString();
	    }

	    #endregion
	}
}
