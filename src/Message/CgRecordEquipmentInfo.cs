/*
 * Defines message type 109, which carries a player id, a 32-bit Uid, a one-byte ChangeType and a
 * RecordEquipmentInfoMacro. WriteImpl lays these down in that order and ReadImpl reads them back
 * in the same order, casting the last slot to RecordEquipmentInfoMacro. Types 108, 110 and 112 use
 * the same four-field layout, each with its own macro class in the last slot.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[109]=CG_RECORD_EQUIPMENT_INFO
	/// </summary>
	public class CgRecordEquipmentInfo : AbstractNetMessage
	{

		/// <summary>
		/// Leaves the numbers at 0 and the macro null until ReadImpl or the setters fill them.
		/// </summary>
		public CgRecordEquipmentInfo() : base()
		{
		}

		public CgRecordEquipmentInfo(long PlayerId, int Uid, byte ChangeType, RecordEquipmentInfoMacro RecordEquipmentInfo)
		{
			this.PlayerId = PlayerId;
			this.Uid = Uid;
			this.ChangeType = ChangeType;
			this.RecordEquipmentInfo = RecordEquipmentInfo;
		}

		public long PlayerId { get; set; }

		public int Uid { get; set; }

		/// <summary>
		/// A byte holds only 0 to 255, so any change code must fit in that range.
		/// </summary>
		public byte ChangeType { get; set; }

		public RecordEquipmentInfoMacro RecordEquipmentInfo { get; set; }

		public override short Type
		{
			get
			{
				return 109;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_RECORD_EQUIPMENT_INFO";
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
			Message.MessageUtil.WriteInt32(buffer,Uid);
			Message.MessageUtil.WriteByte(buffer,ChangeType);
			Message.MessageUtil.WriteMacro(buffer,RecordEquipmentInfo);
		}

		/// <summary>
		/// The macro must come last because it is written last; the cast throws
		/// InvalidCastException if the decoded macro is of another class.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.Uid = Message.MessageUtil.ReadInt32(buffer);
			this.ChangeType = Message.MessageUtil.ReadByte(buffer);
			this.RecordEquipmentInfo = (RecordEquipmentInfoMacro)Message.MessageUtil.ReadMacro(buffer);
		}

		public override bool Equals(object obj)
		{
			CgRecordEquipmentInfo target = obj as CgRecordEquipmentInfo;
			if(target == null)
			{
				return false;
			}
			
			bool ret = new EqualsBuilder()
				.IsEquals;
			return ret;
		}

		public override int GetHashCode()
		{
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// For PlayerId 1, Uid 2 and ChangeType 3 this gives "CgRecordEquipmentInfo [PlayerId = 1,
		/// Uid = 2, ChangeType = 3, RecordEquipmentInfo = ...]", with the macro's own ToString at
		/// the end.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgRecordEquipmentInfo [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("ChangeType = ");
			sb.Append(ChangeType);
			sb.Append(", ");
			sb.Append("RecordEquipmentInfo = ");
			sb.Append(RecordEquipmentInfo);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
