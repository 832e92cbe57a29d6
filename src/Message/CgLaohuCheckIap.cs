/*
 * Carries a player id and two strings, TypeId and OrderId, as a network message over a RudpBuffer.
 * WriteImpl writes PlayerId as Int64 and then the two strings, and ReadImpl reads them in that
 * order. Both strings use the same encoding, so reading them in the other order would still
 * succeed but would swap their values.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_LAOHU_CHECK_IAP
 */
namespace Message {
	public class CgLaohuCheckIap : AbstractNetMessage {
		public CgLaohuCheckIap() {
			
		}

		public CgLaohuCheckIap(long PlayerId, String TypeId, String OrderId) {
			this.PlayerId = PlayerId;
			this.TypeId = TypeId;
			this.OrderId = OrderId;
		}

		public long PlayerId {
			get;set;
		}

		public String TypeId {
			get;set;
		}

		public String OrderId {
			get;set;
		}


		/// <summary>
		/// Fixed code 0x19f for this message kind. It differs from 0x1a1, the code used by
		/// CgLaohuCancelIap, which carries an order id but no TypeId.
		/// </summary>
		override public short Type {
			get {
				return 0x19f;
			}
		}

		override public string TypeName{
			get{
				return "CG_LAOHU_CHECK_IAP";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteString(buffer, TypeId);
			MessageUtil.WriteString(buffer, OrderId);
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			TypeId = MessageUtil.ReadString(buffer);
			OrderId = MessageUtil.ReadString(buffer);
		}

		override public bool Equals(object obj) {
			CgLaohuCheckIap other = obj as CgLaohuCheckIap;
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
			builder.Append("CgLaohuCheckIap [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("TypeId = ");
			builder.Append(TypeId);
			builder.Append(", ");
			builder.Append("OrderId = ");
			builder.Append(OrderId);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
