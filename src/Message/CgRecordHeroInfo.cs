/*
 * Defines message type 108, which carries a player id, a 32-bit Uid, a one-byte ChangeType and a
 * RecordHeroInfoMacro. WriteImpl and ReadImpl move the fields in that order, and ReadImpl casts
 * the last slot to RecordHeroInfoMacro. Equals compares every field, so two instances decoded from
 * the same bytes compare equal when the macro class defines value equality.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[108]=CG_RECORD_HERO_INFO
	/// </summary>
	public class CgRecordHeroInfo : AbstractNetMessage
	{

		/// <summary>
		/// Leaves the numbers at 0 and the macro null until ReadImpl or the setters fill them.
		/// </summary>
		public CgRecordHeroInfo() : base()
		{
		}

		public CgRecordHeroInfo(long PlayerId, int Uid, byte ChangeType, RecordHeroInfoMacro RecordHeroInfo)
		{
			this.PlayerId = PlayerId;
			this.Uid = Uid;
			this.ChangeType = ChangeType;
			this.RecordHeroInfo = RecordHeroInfo;
		}

		public long PlayerId { get; set; }

		public int Uid { get; set; }

		/// <summary>
		/// A byte holds only 0 to 255, so any change code must fit in that range.
		/// </summary>
		public byte ChangeType { get; set; }

		public RecordHeroInfoMacro RecordHeroInfo { get; set; }

		public override short Type
		{
			get
			{
				return 108;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_RECORD_HERO_INFO";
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
			Message.MessageUtil.WriteMacro(buffer,RecordHeroInfo);
		}

		/// <summary>
		/// Reads PlayerId, Uid, ChangeType and then the macro, mirroring WriteImpl.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.Uid = Message.MessageUtil.ReadInt32(buffer);
			this.ChangeType = Message.MessageUtil.ReadByte(buffer);
			this.RecordHeroInfo = (RecordHeroInfoMacro)Message.MessageUtil.ReadMacro(buffer);
		}

		/// <summary>
		/// Returns false for null or for any object that is not a CgRecordHeroInfo; otherwise the
		/// chain stops at the first mismatch.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgRecordHeroInfo target = obj as CgRecordHeroInfo;
			if(target == null)
			{
				return false;
			}
			
			// The three numbers are compared by value, and object.Equals treats two null macros as
			// equal and a null against a non-null macro as unequal.
			bool ret = new EqualsBuilder()
				.IsEquals
				&& PlayerId == target.PlayerId
				&& Uid == target.Uid
				&& ChangeType == target.ChangeType
				&& object.Equals(RecordHeroInfo, target.RecordHeroInfo);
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
			sb.Append("CgRecordHeroInfo [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append(", ");
			sb.Append("ChangeType = ");
			sb.Append(ChangeType);
			sb.Append(", ");
			sb.Append("RecordHeroInfo = ");
			sb.Append(RecordHeroInfo);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
