/*
 * Reports a change to one field as a network message whose value is a 32-bit int, carried after
 * PlayerId, RecordType, FieldId and Uid. It shares that header layout with the Byte, Short and
 * IntArray variants; only the final WriteInt32/ReadInt32 pair for Value differs. WriteImpl fills a
 * RudpBuffer and ReadImpl restores the properties in the same order.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCommonFiledChangedInt : AbstractNetMessage
	{
		
		public CgCommonFiledChangedInt()
		{
		}
	
		/// <summary>
		/// Copies the five values as given. Nothing is range-checked here.
		/// </summary>
		public CgCommonFiledChangedInt(long PlayerId, byte RecordType, short FieldId, int Uid, int Value)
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
	
	    public int Value
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Type code 117, one below the Short variant's 118.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 117;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_COMMON_FILED_CHANGED_INT";
			}
		}
	
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		/// <summary>
		/// Uid and Value are both written with WriteInt32. Swapping their order on one side would
		/// still deserialize without error but would silently exchange the two numbers.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteByte(buffer, RecordType);
			MessageUtil.WriteInt16(buffer, FieldId);
			MessageUtil.WriteInt32(buffer, Uid);
			MessageUtil.WriteInt32(buffer, Value);
		}
		
		/// <summary>
		/// Mirror of WriteImpl. Every property is overwritten, so a reused instance keeps nothing
		/// from an earlier read.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			RecordType = MessageUtil.ReadByte(buffer);
			FieldId = MessageUtil.ReadInt16(buffer);
			Uid = MessageUtil.ReadInt32(buffer);
			Value = MessageUtil.ReadInt32(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCommonFiledChangedInt other = obj as CgCommonFiledChangedInt;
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
			builder.Append("CgCommonFiledChangedInt [");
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
