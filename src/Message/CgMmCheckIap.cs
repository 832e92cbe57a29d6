/*
 * Carries a player id, a TypeId string and an OrderId string as a network message over a
 * RudpBuffer. WriteImpl writes the Int64 id first and then the two strings, and ReadImpl reads
 * them back in the same sequence.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MM_CHECK_IAP
 */
namespace Message {
	public class CgMmCheckIap : AbstractNetMessage {
		public CgMmCheckIap() {
			
		}

		public CgMmCheckIap(long PlayerId, String TypeId, String OrderId) {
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
		/// Code 0x1ac for this message kind. Only Type and TypeName distinguish this class from
		/// CgLaohuCheckIap, which has the same fields in the same order.
		/// </summary>
		override public short Type {
			get {
				return 0x1ac;
			}
		}

		override public string TypeName{
			get{
				return "CG_MM_CHECK_IAP";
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

		/// <summary>
		/// TypeId and OrderId are both strings, so reading them in the other order would not fail;
		/// it would swap the two values.
		/// </summary>
		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			TypeId = MessageUtil.ReadString(buffer);
			OrderId = MessageUtil.ReadString(buffer);
		}

		override public bool Equals(object obj) {
			CgMmCheckIap other = obj as CgMmCheckIap;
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
			builder.Append("CgMmCheckIap [");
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
