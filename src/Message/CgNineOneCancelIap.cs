/*
 * Defines message type 411, carrying a player id and an OrderId string through a Rudp.RudpBuffer.
 * WriteImpl and ReadImpl must keep the same field order, since the reader takes values back
 * exactly in the sequence the writer laid them down.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[411]=CG_NINE_ONE_CANCEL_IAP
	/// </summary>
	public class CgNineOneCancelIap : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and OrderId null until ReadImpl or the setters fill them.
		/// </summary>
		public CgNineOneCancelIap() : base()
		{
		}

		public CgNineOneCancelIap(long PlayerId, string OrderId)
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
				return 411;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_NINE_ONE_CANCEL_IAP";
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
			Message.MessageUtil.WriteString(buffer,OrderId);
		}

		/// <summary>
		/// Reads the 64-bit PlayerId first and then the OrderId string, matching WriteImpl.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.OrderId = Message.MessageUtil.ReadString(buffer);
		}

		public override bool Equals(object obj)
		{
			CgNineOneCancelIap target = obj as CgNineOneCancelIap;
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
			sb.Append("CgNineOneCancelIap [");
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
