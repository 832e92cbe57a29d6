/*
 * Defines message type 404, which carries a player id, a TypeId string and a 64-bit Billno. Unlike
 * the other check messages that sit beside it, its second identifier is a number rather than a
 * string, so both ends handle it with WriteInt64 and ReadInt64.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[404]=CG_P_P_CHECK_IAP
	/// </summary>
	public class CgPPCheckIap : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId and Billno at 0 and TypeId null until ReadImpl or the setters fill them.
		/// </summary>
		public CgPPCheckIap() : base()
		{
		}

		public CgPPCheckIap(long PlayerId, string TypeId, long Billno)
		{
			this.PlayerId = PlayerId;
			this.TypeId = TypeId;
			this.Billno = Billno;
		}

		public long PlayerId { get; set; }

		public string TypeId { get; set; }

		public long Billno { get; set; }

		public override short Type
		{
			get
			{
				return 404;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_P_P_CHECK_IAP";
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
		/// Wire order is PlayerId (int64), TypeId (string), Billno (int64); ReadImpl follows the
		/// same sequence.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteString(buffer,TypeId);
			Message.MessageUtil.WriteInt64(buffer,Billno);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.TypeId = Message.MessageUtil.ReadString(buffer);
			this.Billno = Message.MessageUtil.ReadInt64(buffer);
		}

		public override bool Equals(object obj)
		{
			CgPPCheckIap target = obj as CgPPCheckIap;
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
		/// For PlayerId 1, TypeId "t" and Billno 42 this gives "CgPPCheckIap [PlayerId = 1, TypeId
		/// = t, Billno = 42]".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgPPCheckIap [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("TypeId = ");
			sb.Append(TypeId);
			sb.Append(", ");
			sb.Append("Billno = ");
			sb.Append(Billno);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
