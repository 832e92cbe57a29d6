/*
 * Carries PgId, User and Password as a client message for binding account details, written to and
 * read from a Rudp.RudpBuffer in that order. Its fields and their order match those of the class
 * that reports code 136, so Type and TypeName are the only values that tell the two apart.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家绑定账户信息
    /// </summary>
	public class CgBindUserPassword : AbstractNetMessage
	{	
		public CgBindUserPassword()
		{
		}
		
		/// <summary>
		/// Stores the three strings as given; a null string is passed on to MessageUtil.WriteString
		/// unchanged.
		/// </summary>
		public CgBindUserPassword(string PgId, string User, string Password)
		{
			this.PgId = PgId;
			this.User = User;
			this.Password = Password;
		}
		
		public string PgId {get;set;}

		public string User {get;set;}

		public string Password {get;set;}
		
		public override short Type {
			get { return 134; }
		}

		public override string TypeName { 
			get { return "CG_BIND_USER_PASSWORD"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException naming the requested type, whatever code is passed.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteString(buffer, PgId);
			MessageUtil.WriteString(buffer, User);
			MessageUtil.WriteString(buffer, Password);
		}
		
		/// <summary>
		/// Reads the strings in the same order WriteImpl wrote them; reordering either method would
		/// put User's text into PgId and so on.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PgId = MessageUtil.ReadString(buffer);
			User = MessageUtil.ReadString(buffer);
			Password = MessageUtil.ReadString(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for a different type; otherwise the result is IsEquals of a
		/// new EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgBindUserPassword temp = obj as CgBindUserPassword;
			if (temp == null) return false;
			
			bool isEqual = new EqualsBuilder().IsEquals;
			
			return isEqual;
		}
		
		public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}
		
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("CgBindUserPassword [");
			sb.Append("PgId = ");
			sb.Append(PgId);
			sb.Append(", ");
			sb.Append("User = ");
			sb.Append(User);
			sb.Append(", ");
			sb.Append("Password = ");
			sb.Append(Password);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
