/*
 * Sends a player id together with one ClanInfoMacro as a network message over a RudpBuffer. The
 * macro is written with MessageUtil.WriteMacro after the 64-bit id. ReadImpl reads it back with
 * ReadMacro and casts the result to ClanInfoMacro.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_MODIFY_CLAN
 */
namespace Message {
	public class CgModifyClan : AbstractNetMessage {
		public CgModifyClan() {
			
		}

		public CgModifyClan(long PlayerId, ClanInfoMacro ClanInfo) {
			this.PlayerId = PlayerId;
			this.ClanInfo = ClanInfo;
		}

		public long PlayerId {
			get;set;
		}

		public ClanInfoMacro ClanInfo {
			get;set;
		}


		override public short Type {
			get {
				return 0x13e;
			}
		}

		override public string TypeName{
			get{
				return "CG_MODIFY_CLAN";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteMacro(buffer, ClanInfo);
		}

		override public void ReadImpl(RudpBuffer buffer) {
			PlayerId = MessageUtil.ReadInt64(buffer);
			// The cast throws InvalidCastException if ReadMacro returns an object of another type.
			// A null result casts to null without error.
			ClanInfo = (ClanInfoMacro)MessageUtil.ReadMacro(buffer);
		}

		override public bool Equals(object obj) {
			CgModifyClan other = obj as CgModifyClan;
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
			builder.Append("CgModifyClan [");
			builder.Append("PlayerId = ");
			builder.Append(PlayerId);
			builder.Append(", ");
			builder.Append("ClanInfo = ");
			// The cast to object selects StringBuilder.Append(object), which uses the macro's own
			// ToString and appends nothing for null.
			builder.Append((object)ClanInfo);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
