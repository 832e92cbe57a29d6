/*
 * Reports a change to one field as a network message whose value is an int array. The header
 * fields are written as in the other CommonFiledChanged variants, and the array follows as a
 * length prefix and then its elements. WriteImpl and ReadImpl agree that a length of -1 means
 * null, so null and empty arrays come back as different values after a round trip.
 */
using System;
using System.Text;
using Rudp;
using UnityEngine;

namespace Message
{
	public class CgCommonFiledChangedIntArray : AbstractNetMessage
	{
		
		public CgCommonFiledChangedIntArray()
		{
		}
	
		/// <summary>
		/// Stores the given array reference without copying it.
		/// </summary>
		public CgCommonFiledChangedIntArray(long PlayerId, byte RecordType, short FieldId, int Uid, int[] Value)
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
	
	    public int[] Value
	    {
	    	get;
	    	set;
	    }
	    
	    public override short Type
	    {
			get
			{
				return 120;
			}
		}
		
		public override string TypeName
		{
			get
			{
				return "CG_COMMON_FILED_CHANGED_INT_ARRAY";
			}
		}
	
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "\'s class does not exist");
		}
		
		/// <summary>
		/// The header order matches the scalar variants: PlayerId, RecordType, FieldId, Uid.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteByte(buffer, RecordType);
			MessageUtil.WriteInt16(buffer, FieldId);
			MessageUtil.WriteInt32(buffer, Uid);
			// Null is sent as length -1 with no elements. For example, {5, 7} is sent as 2, 5, 7
			// and an empty array as 0.
			if (Value == null)
			{
				MessageUtil.WriteInt32(buffer, -1);
			}
			else
			{
				MessageUtil.WriteInt32(buffer, Value.Length);
				foreach (int Value_i in Value)
				{
					MessageUtil.WriteInt32(buffer, Value_i);
				}
			}
		}
		
		public override void ReadImpl(RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			RecordType = MessageUtil.ReadByte(buffer);
			FieldId = MessageUtil.ReadInt16(buffer);
			Uid = MessageUtil.ReadInt32(buffer);
			int ValueLen = MessageUtil.ReadInt32(buffer);
			// Any negative length leaves Value unassigned, which on a fresh instance means null. A
			// length of 0 allocates an empty array, so empty stays distinct from null.
			if (ValueLen >= 0)
			{
				Value = new int[ValueLen];
				for (int Value_i=0; Value_i<ValueLen; Value_i++)
				{
					Value[Value_i] = MessageUtil.ReadInt32(buffer);
				}
			}
		}
	
	    public override bool Equals(System.Object obj)
	    {
        	CgCommonFiledChangedIntArray other = obj as CgCommonFiledChangedIntArray;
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
			builder.Append("CgCommonFiledChangedIntArray [");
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
