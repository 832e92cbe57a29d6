/*
 * Carries login data as a network message over a RudpBuffer: a token, PgId, a name, a version
 * string and an Int32 platform. Unlike the other messages here, it has no player id. The four
 * strings are written first in declaration order, followed by the platform value, and ReadImpl
 * must keep that exact order. The constructor takes the values in the same order, and the compiler
 * cannot catch a mix-up among the four string parameters.
 */
using System;
using System.Text;
using Rudp;

/**
 * 类型
 * @see MessageType#CG_LOGIN_BY_TOKEN
 */
namespace Message {
	public class CgLoginByToken : AbstractNetMessage {
		public CgLoginByToken() {
			
		}

		public CgLoginByToken(String Token, String PgId, String Name, String Version, Int32 Platform) {
			this.Token = Token;
			this.PgId = PgId;
			this.Name = Name;
			this.Version = Version;
			this.Platform = Platform;
		}

		public String Token {
			get;set;
		}

		public String PgId {
			get;set;
		}

		public String Name {
			get;set;
		}

		public String Version {
			get;set;
		}

		public Int32 Platform {
			get;set;
		}


		override public short Type {
			get {
				return 0x65;
			}
		}

		override public string TypeName{
			get{
				return "CG_LOGIN_BY_TOKEN";
			}
		}

		override protected AbstractMacro NewLocal(short type) {
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}

		override public void WriteImpl(RudpBuffer buffer) {
			MessageUtil.WriteString(buffer, Token);
			MessageUtil.WriteString(buffer, PgId);
			MessageUtil.WriteString(buffer, Name);
			MessageUtil.WriteString(buffer, Version);
			MessageUtil.WriteInt32(buffer, Platform);
		}

		/// <summary>
		/// The four strings share one encoding, so a misordered read would not fail; it would put
		/// each value into the wrong property.
		/// </summary>
		override public void ReadImpl(RudpBuffer buffer) {
			Token = MessageUtil.ReadString(buffer);
			PgId = MessageUtil.ReadString(buffer);
			Name = MessageUtil.ReadString(buffer);
			Version = MessageUtil.ReadString(buffer);
			Platform = MessageUtil.ReadInt32(buffer);
		}

		override public bool Equals(object obj) {
			CgLoginByToken other = obj as CgLoginByToken;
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
		/// Token goes into the returned text as it is, so anything that logs this string also
		/// records the token.
		/// </summary>
		override public String ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CgLoginByToken [");
			builder.Append("Token = ");
			builder.Append(Token);
			builder.Append(", ");
			builder.Append("PgId = ");
			builder.Append(PgId);
			builder.Append(", ");
			builder.Append("Name = ");
			builder.Append(Name);
			builder.Append(", ");
			builder.Append("Version = ");
			builder.Append(Version);
			builder.Append(", ");
			builder.Append("Platform = ");
			builder.Append(Platform);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
