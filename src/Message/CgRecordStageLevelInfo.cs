/*
 * Defines message type 110, which carries a player id, a 32-bit Uid, a one-byte ChangeType and a
 * RecordStageLevelInfoMacro. WriteImpl writes the four fields in that order and ReadImpl decodes
 * them in the same order, casting the last slot to RecordStageLevelInfoMacro. Equals compares all
 * four fields, with the macro checked through object.Equals so that null values are handled.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[110]=CG_RECORD_STAGE_LEVEL_INFO
	/// </summary>
	public class CgRecordStageLevelInfo : AbstractNetMessage
	{

		/// <summary>
		/// Leaves the numbers at 0 and the macro null until ReadImpl or the setters fill them.
		/// </summary>
		public CgRecordStageLevelInfo() : base()
		{
		}

		public CgRecordStageLevelInfo(long PlayerId, int Uid, byte ChangeType, RecordStageLevelInfoMacro RecordStageLevelInfo)
		{
			this.PlayerId = PlayerId;
			this.Uid = Uid;
			this.ChangeType = ChangeType;
			this.RecordStageLevelInfo = RecordStageLevelInfo;
		}

		public long PlayerId { get; set; }

		public int Uid { get; set; }

		/// <summary>
		/// A byte holds only 0 to 255, so any change code must fit in that range.
		/// </summary>
		public byte ChangeType { get; set; }

		public RecordStageLevelInfoMacro RecordStageLevelInfo { get; set; }

		public override short Type
		{
			get
			{
				return 110;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_RECORD_STAGE_LEVEL_INFO";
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
		/// The macro goes last; writing it earlier without changing ReadImpl would make the numbers
		/// decode from macro bytes.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteInt32(buffer,Uid);
			Message.MessageUtil.WriteByte(buffer,ChangeType);
			Message.MessageUtil.WriteMacro(buffer,RecordStageLevelInfo);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.Uid = Message.MessageUtil.ReadInt32(buffer);
			this.ChangeType = Message.MessageUtil.ReadByte(buffer);
			// The cast throws InvalidCastException if the decoded macro is of another class.
			this.RecordStageLevelInfo = (RecordStageLevelInfoMacro)Message.MessageUtil.ReadMacro(buffer);
		}

		public override bool Equals(object obj)
		{
			// Returns false for null or for any object that is not a CgRecordStageLevelInfo.
			CgRecordStageLevelInfo target = obj as CgRecordStageLevelInfo;
			if(target == null)
			{
				return false;
			}
			
			// The chain stops at the first unequal field; object.Equals treats two null macros as
			// equal.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& PlayerId == target.PlayerId
				&& Uid == target.Uid
				&& ChangeType == target.ChangeType
				&& object.Equals(RecordStageLevelInfo, target.RecordStageLevelInfo);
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
			sb.Append("CgRecordStageLevelInfo [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("ChangeType = ");
			sb.Append(ChangeType);
			sb.Append(", ");
			sb.Append("RecordStageLevelInfo = ");
			sb.Append(RecordStageLevelInfo);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
