/*
 * Reports a change to one field as a network message whose value is a 16-bit short. PlayerId,
 * RecordType, FieldId and Uid come ahead of the value, the same header the Byte, Int and IntArray
 * variants use. WriteImpl writes these into a RudpBuffer and ReadImpl reads them back in the same
 * order.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCommonFiledChangedShort : AbstractNetMessage
	{
		
		public CgCommonFiledChangedShort()
		{
		}
	
		/// <summary>
		/// The arguments go straight to the properties, and no check is made.
		/// </summary>
		public CgCommonFiledChangedShort(long PlayerId, byte RecordType, short FieldId, int Uid, short Value)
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
	
	    public short Value
	    {
	    	get;
	    	set;
	    }
	    
	    /// <summary>
	    /// Type code 118, between the Int variant's 117 and the Byte variant's 119.
	    /// </summary>
	    public override short Type
	    {
			get
			{
				return 118;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_COMMON_FILED_CHANGED_SHORT";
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
		/// FieldId and Value are both written with WriteInt16. ReadImpl must keep them in these
		/// positions, or the two values would be exchanged without any error.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteByte(buffer, RecordType);
			MessageUtil.WriteInt16(buffer, FieldId);
			MessageUtil.WriteInt32(buffer, Uid);
			MessageUtil.WriteInt16(buffer, Value);
		}
		
		/// <summary>
		/// Overwrites all five properties in write order. Value covers -32768 to 32767.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			RecordType = MessageUtil.ReadByte(buffer);
			FieldId = MessageUtil.ReadInt16(buffer);
			Uid = MessageUtil.ReadInt32(buffer);
			Value = MessageUtil.ReadInt16(buffer);
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCommonFiledChangedShort other = obj as CgCommonFiledChangedShort;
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
			builder.Append("CgCommonFiledChangedShort [");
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
