/*
 * Carries a single 64-bit AttackerUid as a network message over a RudpBuffer, written and read
 * with MessageUtil's Int64 methods.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MARCH_ATTACK_TARGET_BY_ID
 */
namespace Message {
	public class CgMarchAttackTargetById : AbstractNetMessage {
		public CgMarchAttackTargetById() {
			
		}

		public CgMarchAttackTargetById(long AttackerUid) {
			this.AttackerUid = AttackerUid;
		}

		public long AttackerUid {
			get;set;
		}


		/// <summary>
		/// Code 0xd3 sits next to 0xd4, the code of CgMarchAttackTargetByName. The two messages
		/// share AttackerUid as their first field.
		/// </summary>
		override public short Type {
			get {
				return 0xd3;
			}
		}

		override public string TypeName{
			get{
				return "CG_MARCH_ATTACK_TARGET_BY_ID";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, AttackerUid);
		}

		/// <summary>
		/// Overwrites AttackerUid on the current instance with the next 64-bit value from the
		/// buffer.
		/// </summary>
		override public void ReadImpl(RudpBuffer buffer) {
			AttackerUid = MessageUtil.ReadInt64(buffer);
		}

		override public bool Equals(object obj) {
			CgMarchAttackTargetById other = obj as CgMarchAttackTargetById;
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
			builder.Append("CgMarchAttackTargetById [");
			builder.Append("AttackerUid = ");
			builder.Append(AttackerUid);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
