/*
 * Defines message type 409, which carries a player id, a TypeId string and an OrderId string
 * through a Rudp.RudpBuffer. Its wire layout is the same as types 425 and 418; the three classes
 * differ in class name, Type and TypeName, not in how the fields are encoded.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[409]=CG_NINE_ONE_CHECK_IAP
	/// </summary>
	public class CgNineOneCheckIap : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and both strings null until ReadImpl or the setters fill them.
		/// </summary>
		public CgNineOneCheckIap() : base()
		{
		}

		public CgNineOneCheckIap(long PlayerId, string TypeId, string OrderId)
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
				return 409;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_NINE_ONE_CHECK_IAP";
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
		/// Writes PlayerId as 64 bits, then TypeId, then OrderId; ReadImpl must read them back in
		/// that same order.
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
			CgNineOneCheckIap target = obj as CgNineOneCheckIap;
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
		/// For PlayerId 5, TypeId "a" and OrderId "b" this gives "CgNineOneCheckIap [PlayerId = 5,
		/// TypeId = a, OrderId = b]"; a null string appends nothing.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgNineOneCheckIap [");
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
