/*
 * Carries a player id and an order id string as a network message over a RudpBuffer. It has the
 * same field layout as CgLaohuCancelIap but its own Type code, 0x1ae, and its own TypeName.
 * WriteImpl writes the Int64 id and then the string, and ReadImpl reads them in that order.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MM_CANCEL_IAP
 */
namespace Message {
	public class CgMmCancelIap : AbstractNetMessage {
		public CgMmCancelIap() {
			
		}

		public CgMmCancelIap(long PlayerId, String OrderId) {
			this.PlayerId = PlayerId;
			this.OrderId = OrderId;
		}

		public long PlayerId {
			get;set;
		}

		public String OrderId {
			get;set;
		}


		override public short Type {
			get {
				return 0x1ae;
			}
		}

		override public string TypeName{
			get{
				return "CG_MM_CANCEL_IAP";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteString(buffer, OrderId);
		}

		/// <summary>
		/// Fills this instance from the buffer. The reads must follow the write order, because the
		/// 64-bit id occupies the front of the body and the string follows it.
		/// </summary>
		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			OrderId = MessageUtil.ReadString(buffer);
		}

		override public bool Equals(object obj) {
			CgMmCancelIap other = obj as CgMmCancelIap;
			if (other == null) {
				return false;
			}
			
			EqualsBuilder builder = new EqualsBuilder();
			return builder.IsEquals;
		}

		override public int GetHashCode() {
			HashCodeBuilder builder = new HashCodeBuilder();
			return builder.HashCode;
		}

		override public String ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgMmCancelIap [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("OrderId = ");
			builder.Append(OrderId);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
