/*
 * Defines message type 112, which carries a player id, a 32-bit Uid, a one-byte ChangeType and a
 * RecordResourceProducingMacro. WriteImpl writes the fields in that order and ReadImpl reads them
 * back in the same order, casting the last slot to RecordResourceProducingMacro. Equals checks
 * every field in turn, so a changed Uid alone makes two otherwise matching messages unequal.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[112]=CG_RECORD_RESOURCE_PRODUCING
	/// </summary>
	public class CgRecordResourceProducing : AbstractNetMessage
	{

		/// <summary>
		/// Leaves the numbers at 0 and the macro null until ReadImpl or the setters fill them.
		/// </summary>
		public CgRecordResourceProducing() : base()
		{
		}

		public CgRecordResourceProducing(long PlayerId, int Uid, byte ChangeType, RecordResourceProducingMacro RecordResourceProducing)
		{
			this.PlayerId = PlayerId;
			this.Uid = Uid;
			this.ChangeType = ChangeType;
			this.RecordResourceProducing = RecordResourceProducing;
		}

		public long PlayerId { get; set; }

		public int Uid { get; set; }

		/// <summary>
		/// A byte holds only 0 to 255, so any change code must fit in that range.
		/// </summary>
		public byte ChangeType { get; set; }

		public RecordResourceProducingMacro RecordResourceProducing { get; set; }

		public override short Type
		{
			get
			{
				return 112;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_RECORD_RESOURCE_PRODUCING";
			}
		}

		/// <summary>
		/// Always throws an ArgumentException that names the requested type code.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local "+type+"'s class does not exist");
		}

		/// <summary>
		/// Wire order is int64 PlayerId, int32 Uid, one byte ChangeType, then the macro; ReadImpl
		/// depends on this exact order.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteInt32(buffer,Uid);
			Message.MessageUtil.WriteByte(buffer,ChangeType);
			Message.MessageUtil.WriteMacro(buffer,RecordResourceProducing);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.Uid = Message.MessageUtil.ReadInt32(buffer);
			this.ChangeType = Message.MessageUtil.ReadByte(buffer);
			// The cast throws InvalidCastException if the decoded macro is of another class; a
			// null result stays null.
			this.RecordResourceProducing = (RecordResourceProducingMacro)Message.MessageUtil.ReadMacro(buffer);
		}

		public override bool Equals(object obj)
		{
			// Returns false for null or for any object that is not a CgRecordResourceProducing.
			CgRecordResourceProducing target = obj as CgRecordResourceProducing;
			if(target == null)
			{
				return false;
			}
			
			// The numbers are compared by value, and object.Equals accepts two null macros as
			// equal before calling the macro's own Equals.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& PlayerId == target.PlayerId
				&& Uid == target.Uid
				&& ChangeType == target.ChangeType
				&& object.Equals(RecordResourceProducing, target.RecordResourceProducing);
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
			sb.Append("CgRecordResourceProducing [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("ChangeType = ");
			sb.Append(ChangeType);
			sb.Append(", ");
			sb.Append("RecordResourceProducing = ");
			sb.Append(RecordResourceProducing);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
