/*
 * Carries a player id and an order id string as a network message over a RudpBuffer. It has the
 * same layout as CgLaohuCancelIap and CgMmCancelIap: the Int64 id is written first and the string
 * second, and ReadImpl reads them in that order.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_NEAR_ME_CANCEL_IAP
 */
namespace Message {
	public class CgNearMeCancelIap : AbstractNetMessage {
		public CgNearMeCancelIap() {
			
		}

		public CgNearMeCancelIap(long PlayerId, String OrderId) {
			this.PlayerId = PlayerId;
			this.OrderId = OrderId;
		}

		public long PlayerId {
			get;set;
		}

		public String OrderId {
			get;set;
		}


		/// <summary>
		/// 0x1ab is this class's code. CgMmCheckIap uses 0x1ac and CgMmCancelIap uses 0x1ae, so
		/// these same-shaped order messages differ only in their Type and TypeName.
		/// </summary>
		override public short Type {
			get {
				return 0x1ab;
			}
		}

		override public string TypeName{
			get{
				return "CG_NEAR_ME_CANCEL_IAP";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteString(buffer, OrderId);
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			OrderId = MessageUtil.ReadString(buffer);
		}

		override public bool Equals(object obj) {
			CgNearMeCancelIap other = obj as CgNearMeCancelIap;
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
			builder.Append("CgNearMeCancelIap [");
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
