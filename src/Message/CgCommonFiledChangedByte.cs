/*
 * Reports a change to one field as a network message whose value is a single byte. PlayerId,
 * RecordType, FieldId and Uid come ahead of the value. WriteImpl and ReadImpl move all five
 * through a RudpBuffer in one fixed order. The Short, Int and IntArray variants share this layout
 * and differ only in how Value is written.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCommonFiledChangedByte : AbstractNetMessage
	{
		
		public CgCommonFiledChangedByte()
		{
		}
	
		public CgCommonFiledChangedByte(long PlayerId, byte RecordType, short FieldId, int Uid, byte Value)
		{
			this.PlayerId = PlayerId;
			this.RecordType = RecordType;
			this.FieldId = FieldId;
			this.Uid = Uid;
			this.Value = Value;
		}
		
	    public long PlayerId
	    {
	    	get;
	    	set;
	    }
	
	    public byte RecordType
	    {
	    	get;
	    	set;
	    }
	
	    public short FieldId
	    {
	    	get;
	    	set;
	    }
	
	    public int Uid
	    {
	    	get;
	    	set;
	    }
	
	    public byte Value
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Type code 119. The Int, Short and IntArray variants use 117, 118 and 120.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 119;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_COMMON_FILED_CHANGED_BYTE";
			}
		}
	
		/// <summary>
		/// Any call throws an ArgumentException naming the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		/// <summary>
		/// The order is PlayerId, RecordType, FieldId, Uid, then Value via WriteByte. If a field's
		/// width changes here, the matching call in ReadImpl must change too.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteByte(buffer, RecordType);
			MessageUtil.WriteInt16(buffer, FieldId);
			MessageUtil.WriteInt32(buffer, Uid);
			MessageUtil.WriteByte(buffer, Value);
		}
		
		/// <summary>
		/// Reads back in write order. Value comes from ReadByte, so only values 0 to 255
		/// round-trip.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			RecordType = MessageUtil.ReadByte(buffer);
			FieldId = MessageUtil.ReadInt16(buffer);
			Uid = MessageUtil.ReadInt32(buffer);
			Value = MessageUtil.ReadByte(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCommonFiledChangedByte other = obj as CgCommonFiledChangedByte;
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
			builder.Append("CgCommonFiledChangedByte [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
		    builder.Append(", ");
			builder.Append("RecordType = ");
			builder.Append(RecordType);
		    builder.Append(", ");
			builder.Append("FieldId = ");
			builder.Append(FieldId);
		    builder.Append(", ");
			builder.Append("Uid = ");
			builder.Append(Uid);
		    builder.Append(", ");
			builder.Append("Value = ");
			builder.Append(Value);
			builder.Append("]");
			return builder.ToString();
	    }
	}
}
