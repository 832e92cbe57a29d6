/*
 * Defines message type 420, carrying a player id and an OrderId string through a Rudp.RudpBuffer.
 * Its wire layout is the same as type 411; the two differ in class name, Type and TypeName, not in
 * how the fields are encoded.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[420]=CG_QIHOO_CANCEL_IAP
	/// </summary>
	public class CgQihooCancelIap : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and OrderId null until ReadImpl or the setters fill them.
		/// </summary>
		public CgQihooCancelIap() : base()
		{
		}

		public CgQihooCancelIap(long PlayerId, string OrderId)
		{
			this.PlayerId = PlayerId;
			this.OrderId = OrderId;
		}

		public long PlayerId { get; set; }

		public string OrderId { get; set; }

		public override short Type
		{
			get
			{
				return 420;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_QIHOO_CANCEL_IAP";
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
		/// Writes PlayerId as 64 bits and then OrderId; ReadImpl reads them back in that order.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteString(buffer,OrderId);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.OrderId = Message.MessageUtil.ReadString(buffer);
		}

		public override bool Equals(object obj)
		{
			CgQihooCancelIap target = obj as CgQihooCancelIap;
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

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgQihooCancelIap [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("OrderId = ");
			sb.Append(OrderId);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
