/*
 * Defines message type 146, carrying a player id and a 32-bit Uid, which WriteImpl encodes in that
 * order and ReadImpl decodes in the same order.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[146]=CG_REMOVE_BUILDING
	/// </summary>
	public class CgRemoveBuilding : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId and Uid at 0 until ReadImpl or the setters fill them.
		/// </summary>
		public CgRemoveBuilding() : base()
		{
		}

		public CgRemoveBuilding(long PlayerId, int Uid)
		{
			this.PlayerId = PlayerId;
			this.Uid = Uid;
		}

		public long PlayerId { get; set; }

		public int Uid { get; set; }

		public override short Type
		{
			get
			{
				return 146;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_REMOVE_BUILDING";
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
		/// PlayerId goes first as 64 bits and Uid follows as 32 bits; ReadImpl relies on that
		/// order.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteInt32(buffer,Uid);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.Uid = Message.MessageUtil.ReadInt32(buffer);
		}

		public override bool Equals(object obj)
		{
			CgRemoveBuilding target = obj as CgRemoveBuilding;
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
		/// For PlayerId 4 and Uid 9 this gives "CgRemoveBuilding [PlayerId = 4, Uid = 9]".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgRemoveBuilding [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
