/*
 * Defines message type 125, which carries a player id, a one-byte ChangeType and a single
 * RecordSundryMacro, with no Uid field. WriteImpl and ReadImpl move the fields in that order, and
 * ReadImpl casts the macro slot to RecordSundryMacro. Equals compares all three fields.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[125]=CG_RECORD_SUNDRY
	/// </summary>
	public class CgRecordSundry : AbstractNetMessage
	{

		/// <summary>
		/// Leaves the numbers at 0 and the macro null until ReadImpl or the setters fill them.
		/// </summary>
		public CgRecordSundry() : base()
		{
		}

		public CgRecordSundry(long PlayerId, byte ChangeType, RecordSundryMacro RecordSundry)
		{
			this.PlayerId = PlayerId;
			this.ChangeType = ChangeType;
			this.RecordSundry = RecordSundry;
		}

		public long PlayerId { get; set; }

		/// <summary>
		/// A byte holds only 0 to 255, so any change code must fit in that range.
		/// </summary>
		public byte ChangeType { get; set; }

		public RecordSundryMacro RecordSundry { get; set; }

		public override short Type
		{
			get
			{
				return 125;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_RECORD_SUNDRY";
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
			Message.MessageUtil.WriteByte(buffer,ChangeType);
			Message.MessageUtil.WriteMacro(buffer,RecordSundry);
		}

		/// <summary>
		/// Reads PlayerId, ChangeType and then the macro; a decoded macro of another class makes
		/// the cast throw InvalidCastException.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.ChangeType = Message.MessageUtil.ReadByte(buffer);
			this.RecordSundry = (RecordSundryMacro)Message.MessageUtil.ReadMacro(buffer);
		}

		public override bool Equals(object obj)
		{
			// Returns false for null or for any object that is not a CgRecordSundry.
			CgRecordSundry target = obj as CgRecordSundry;
			if(target == null)
			{
				return false;
			}
			
			// The numbers are compared by value, and object.Equals treats two null macros as
			// equal.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& PlayerId == target.PlayerId
				&& ChangeType == target.ChangeType
				&& object.Equals(RecordSundry, target.RecordSundry);
			return ret;
		}

		public override int GetHashCode()
		{
			return new HashCodeBuilder()
				.HashCode;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgRecordSundry [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("ChangeType = ");
			sb.Append(ChangeType);
			sb.Append(", ");
			sb.Append("RecordSundry = ");
			sb.Append(RecordSundry);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
