/*
 * Carries a clan operation as a network message: PlayerId, AllianceId, an OpertionType byte,
 * ChatText and OperatedId. Callers fill it through the five-argument constructor or the setters.
 * WriteImpl serializes the fields into a RudpBuffer, and ReadImpl fills them back from one in the
 * same order, so the two methods must always change together.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgClanOperation : AbstractNetMessage
	{
		
		public CgClanOperation()
		{
		}
	
		public CgClanOperation(long PlayerId, long AllianceId, byte OpertionType, string ChatText, long OperatedId)
		{
			this.PlayerId = PlayerId;
			this.AllianceId = AllianceId;
			this.OpertionType = OpertionType;
			this.ChatText = ChatText;
			this.OperatedId = OperatedId;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public long AllianceId
	    {
	    	get;
	    	set;
	    }
	
	    public byte OpertionType
	    {
	    	get;
	    	set;
	    }
	
	    public string ChatText
	    {
	    	get;
	    	set;
	    }
	
	    public long OperatedId
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Fixed numeric type code of this message. Each message class in these files returns a
	    /// different one.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 301;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_CLAN_OPERATION";
			}
		}
	
		/// <summary>
		/// Any call throws an ArgumentException naming the requested type, so no type code is
		/// turned into a local object here.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		/// <summary>
		/// The field order is PlayerId, AllianceId, OpertionType, ChatText, OperatedId. ReadImpl
		/// reads in exactly this order, and reordering either side alone shifts every later field.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt64(buffer, AllianceId);
			MessageUtil.WriteByte(buffer, OpertionType);
			MessageUtil.WriteString(buffer, ChatText);
			MessageUtil.WriteInt64(buffer, OperatedId);
		}
		
		/// <summary>
		/// Overwrites every property from the buffer in the order WriteImpl wrote them. ChatText is
		/// read back through MessageUtil.ReadString, the counterpart of WriteString.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			AllianceId = MessageUtil.ReadInt64(buffer);
			OpertionType = MessageUtil.ReadByte(buffer);
			ChatText = MessageUtil.ReadString(buffer);
			OperatedId = MessageUtil.ReadInt64(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgClanOperation other = obj as CgClanOperation;
        	if (other == null)
        	{
        		return false;
        	}
        	EqualsBuilder builder = new EqualsBuilder();
        	return builder.IsEquals;
	    }
	
	    public override int GetHashCode()
	    {
	        HashCodeBuilder builder = new HashCodeBuilder();
		    return builder.HashCode;
	    }
	
	    public override string ToString()
	    {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgClanOperation [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("AllianceId = ");
			builder.Append(AllianceId);
		    builder.Append(", ");
			builder.Append("OpertionType = ");
			builder.Append(OpertionType);
		    builder.Append(", ");
			builder.Append("ChatText = ");
			builder.Append(ChatText);
		    builder.Append(", ");
			builder.Append("OperatedId = ");
			builder.Append(OperatedId);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
