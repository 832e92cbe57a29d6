/*
 * Defines message type 418, which carries a player id, a TypeId string and an OrderId string
 * through a Rudp.RudpBuffer. Its wire layout is the same as types 425 and 409, so the class name,
 * Type and TypeName are the only differences between them.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[418]=CG_QIHOO_CHECK_IAP
	/// </summary>
	public class CgQihooCheckIap : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and both strings null until ReadImpl or the setters fill them.
		/// </summary>
		public CgQihooCheckIap() : base()
		{
		}

		public CgQihooCheckIap(long PlayerId, string TypeId, string OrderId)
		{
			this.PlayerId = PlayerId;
			this.TypeId = TypeId;
			this.OrderId = OrderId;
		}

		public long PlayerId { get; set; }

		public string TypeId { get; set; }

		public string OrderId { get; set; }

		public override short Type
		{
			get
			{
				return 418;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_QIHOO_CHECK_IAP";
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
		/// Wire order is PlayerId (int64), TypeId, OrderId; reordering here without changing
		/// ReadImpl shifts every later field.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteString(buffer,TypeId);
			Message.MessageUtil.WriteString(buffer,OrderId);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.TypeId = Message.MessageUtil.ReadString(buffer);
			this.OrderId = Message.MessageUtil.ReadString(buffer);
		}

		public override bool Equals(object obj)
		{
			CgQihooCheckIap target = obj as CgQihooCheckIap;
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
		/// For PlayerId 3, TypeId "x" and OrderId "y" this gives "CgQihooCheckIap [PlayerId = 3,
		/// TypeId = x, OrderId = y]".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgQihooCheckIap [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("TypeId = ");
			sb.Append(TypeId);
			sb.Append(", ");
			sb.Append("OrderId = ");
			sb.Append(OrderId);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
