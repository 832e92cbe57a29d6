/*
 * Packs a player id and an order id string into a network message over a RudpBuffer. The id is
 * written as a 64-bit integer and OrderId through MessageUtil.WriteString, and ReadImpl reads them
 * back in the same order.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_LAOHU_CANCEL_IAP
 */
namespace Message {
	public class CgLaohuCancelIap : AbstractNetMessage {
		public CgLaohuCancelIap() {
			
		}

		public CgLaohuCancelIap(long PlayerId, String OrderId) {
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
				return 0x1a1;
			}
		}

		override public string TypeName{
			get{
				return "CG_LAOHU_CANCEL_IAP";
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
		/// The fixed-width id comes first in the body, so it must be read before the string.
		/// </summary>
		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			OrderId = MessageUtil.ReadString(buffer);
		}

		override public bool Equals(object obj) {
			CgLaohuCancelIap other = obj as CgLaohuCancelIap;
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

		/// <summary>
		/// Puts both fields on one line. For example, PlayerId 5 and OrderId "a1" give
		/// CgLaohuCancelIap [PlayerId = 5, OrderId = a1], and a null OrderId appends nothing after
		/// the equals sign.
		/// </summary>
		override public String ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgLaohuCancelIap [");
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
