/*
 * Carries an AttackerUid and a PlayerName string as a network message over a RudpBuffer. WriteImpl
 * writes the 64-bit uid first and the name after it, and ReadImpl reads them in the same order.
 * The first field matches CgMarchAttackTargetById; this message adds only the name.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MARCH_ATTACK_TARGET_BY_NAME
 */
namespace Message {
	public class CgMarchAttackTargetByName : AbstractNetMessage {
		public CgMarchAttackTargetByName() {
			
		}

		public CgMarchAttackTargetByName(long AttackerUid, String PlayerName) {
			this.AttackerUid = AttackerUid;
			this.PlayerName = PlayerName;
		}

		public long AttackerUid {
			get;set;
		}

		public String PlayerName {
			get;set;
		}


		override public short Type {
			get {
				return 0xd4;
			}
		}

		override public string TypeName{
			get{
				return "CG_MARCH_ATTACK_TARGET_BY_NAME";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, AttackerUid);
			MessageUtil.WriteString(buffer, PlayerName);
		}

		override public void ReadImpl(RudpBuffer buffer) {
			AttackerUid = MessageUtil.ReadInt64(buffer);
			PlayerName = MessageUtil.ReadString(buffer);
		}

		override public bool Equals(object obj) {
			CgMarchAttackTargetByName other = obj as CgMarchAttackTargetByName;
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
		/// For example, AttackerUid 9 and PlayerName "x" give CgMarchAttackTargetByName
		/// [AttackerUid = 9, PlayerName = x].
		/// </summary>
		override public String ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgMarchAttackTargetByName [");
			builder.Append("AttackerUid = ");
			builder.Append(AttackerUid);
			builder.Append(", ");
			builder.Append("PlayerName = ");
			builder.Append(PlayerName);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
