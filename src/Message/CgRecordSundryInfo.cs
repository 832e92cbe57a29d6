/*
 * Defines message type 106, which sends a player id together with an array of RecordSundryMacro.
 * The array is length-prefixed: WriteImpl writes -1 for a null array, and otherwise the element
 * count followed by each macro. ReadImpl rebuilds the array only when the count is zero or more,
 * and Equals and GetHashCode both take the array contents into account.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[106]=CG_RECORD_SUNDRY_INFO
	/// </summary>
	public class CgRecordSundryInfo : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and SundryRecord null until ReadImpl or the setters fill them.
		/// </summary>
		public CgRecordSundryInfo() : base()
		{
		}

		public CgRecordSundryInfo(long PlayerId, RecordSundryMacro[] SundryRecord)
		{
			this.PlayerId = PlayerId;
			this.SundryRecord = SundryRecord;
		}

		public long PlayerId { get; set; }

		public RecordSundryMacro[] SundryRecord { get; set; }

		public override short Type
		{
			get
			{
				return 106;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_RECORD_SUNDRY_INFO";
			}
		}

		/// <summary>
		/// Always throws an ArgumentException that names the requested type code.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local "+type+"'s class does not exist");
		}

		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			// Example: two records write PlayerId, then 2, then two macros; an empty array writes
			// 0 and reads back as an empty array, not as null.
			if(this.SundryRecord == null)
			{
				Message.MessageUtil.WriteInt32(buffer,-1);
			}
			else
			{
				Message.MessageUtil.WriteInt32(buffer,this.SundryRecord.Length);
				foreach(RecordSundryMacro _item in this.SundryRecord)
				{
					Message.MessageUtil.WriteMacro(buffer,_item);
				}
			}
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			// A negative count skips the block, leaving SundryRecord as it was, which is null on a
			// new instance.
			int sundryRecordLen = Message.MessageUtil.ReadInt32(buffer);
			if(sundryRecordLen >= 0)
			{
				List<RecordSundryMacro> sundryRecordList = new List<RecordSundryMacro>();
				for(int _index=0;_index<sundryRecordLen;_index++)
				{
					// Each element is cast to RecordSundryMacro, so a macro of another class
					// throws InvalidCastException partway through the loop.
					sundryRecordList.Add((RecordSundryMacro)Message.MessageUtil.ReadMacro(buffer));
				}
				this.SundryRecord = sundryRecordList.ToArray();
			}
		}

		public override bool Equals(object obj)
		{
			CgRecordSundryInfo target = obj as CgRecordSundryInfo;
			if(target == null)
			{
				return false;
			}
			
			// Requires IsEquals, an equal PlayerId and arrays that EqualsBuilder.ArrayEquals
			// judges equal.
			bool ret = new EqualsBuilder()
				.IsEquals && this.PlayerId == target.PlayerId && EqualsBuilder.ArrayEquals(this.SundryRecord, target.SundryRecord);
			return ret;
		}

		public override int GetHashCode()
		{
			// The hash is the builder hash times 31 plus the PlayerId hash, all times 31 plus the
			// array hash; in the default unchecked context the int arithmetic wraps on overflow.
			return (new HashCodeBuilder()
				.HashCode * 31 + PlayerId.GetHashCode()) * 31 + HashCodeBuilder.ArrayHash(SundryRecord);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgRecordSundryInfo [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("SundryRecord = ");
			sb.Append(SundryRecord);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
