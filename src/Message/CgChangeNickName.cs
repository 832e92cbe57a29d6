/*
 * Carries a client request to change the player's nickname: a 64-bit player id followed by the new
 * name as a string. WriteImpl writes them into a Rudp.RudpBuffer in that order, and ReadImpl reads
 * them back the same way.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家更改昵称请求
    /// </summary>
	public class CgChangeNickName : AbstractNetMessage
	{	
		public CgChangeNickName()
		{
		}
		
		public CgChangeNickName(long PlayerId, string NickName)
		{
			this.PlayerId = PlayerId;
			this.NickName = NickName;
		}
		
		public long PlayerId {get;set;}

		public string NickName {get;set;}
		
		public override short Type {
			get { return 127; }
		}

		public override string TypeName { 
			get { return "CG_CHANGE_NICK_NAME"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException naming the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteString(buffer, NickName);
		}
		
		/// <summary>
		/// The id must be read before the string because WriteImpl writes it first.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			NickName = MessageUtil.ReadString(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise the result is IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgChangeNickName temp = obj as CgChangeNickName;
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
			sb.Append("CgChangeNickName [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("NickName = ");
			// A null nickname appends nothing, which leaves "NickName = ]" at the end.
			sb.Append(NickName);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
