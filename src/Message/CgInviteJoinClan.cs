/*
 * Carries two player ids, the sender's and the target's, as a network message over a RudpBuffer.
 * Both are 64-bit values, written PlayerId first and then TargetPlayerId, and ReadImpl reads them
 * in that same order. Because the two fields share a type, swapping the order in only one method
 * would not fail; it would silently exchange the two ids.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_INVITE_JOIN_CLAN
 */
namespace Message {
	public class CgInviteJoinClan : AbstractNetMessage {
		public CgInviteJoinClan() {
			
		}

		public CgInviteJoinClan(long PlayerId, long TargetPlayerId) {
			this.PlayerId = PlayerId;
			this.TargetPlayerId = TargetPlayerId;
		}

		public long PlayerId {
			get;set;
		}

		public long TargetPlayerId {
			get;set;
		}


		override public short Type {
			get {
				return 0x134;
			}
		}

		override public string TypeName{
			get{
				return "CG_INVITE_JOIN_CLAN";
			}
		}

		/// <summary>
		/// Throws ArgumentException for every value of type and names that value in the message.
		/// </summary>
		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt64(buffer, TargetPlayerId);
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			TargetPlayerId = MessageUtil.ReadInt64(buffer);
		}

		override public bool Equals(object obj) {
			CgInviteJoinClan other = obj as CgInviteJoinClan;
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
			builder.Append("CgInviteJoinClan [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("TargetPlayerId = ");
			builder.Append(TargetPlayerId);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
