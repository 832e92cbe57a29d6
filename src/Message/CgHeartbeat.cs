/*
 * Defines a network message that carries one 64-bit player id through a RudpBuffer. WriteImpl puts
 * the id in with MessageUtil.WriteInt64, and ReadImpl takes it back out with ReadInt64, so the
 * body holds that single value and nothing else.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_HEARTBEAT
 */
namespace Message {
	public class CgHeartbeat : AbstractNetMessage {
		public CgHeartbeat() {
			
		}

		public CgHeartbeat(long PlayerId) {
			this.PlayerId = PlayerId;
		}

		public long PlayerId {
			get;set;
		}


		override public short Type {
			get {
				return 0x84;
			}
		}

		override public string TypeName{
			get{
				return "CG_HEARTBEAT";
			}
		}

		/// <summary>
		/// Throws ArgumentException for any type passed in, with that type in the message text,
		/// because this class provides no local types.
		/// </summary>
		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
		}

		override public bool Equals(object obj) {
			CgHeartbeat other = obj as CgHeartbeat;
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
			builder.Append("CgHeartbeat [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
