/*
 * Carries a client request to change the active hero: the 64-bit player id and a 32-bit value held
 * in CurrentActiveHeroName. WriteImpl and ReadImpl move the two through a Rudp.RudpBuffer in that
 * order.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家更改更改活跃英雄请求
    /// </summary>
	public class CgChangeActiveHero : AbstractNetMessage
	{	
		public CgChangeActiveHero()
		{
		}
		
		public CgChangeActiveHero(long PlayerId, int CurrentActiveHeroName)
		{
			this.PlayerId = PlayerId;
			this.CurrentActiveHeroName = CurrentActiveHeroName;
		}
		
		public long PlayerId {get;set;}

		/// <summary>
		/// Though named as a name, this is an int and goes on the wire through WriteInt32, not as a
		/// string.
		/// </summary>
		public int CurrentActiveHeroName {get;set;}
		
		public override short Type {
			get { return 115; }
		}

		public override string TypeName { 
			get { return "CG_CHANGE_ACTIVE_HERO"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException with the requested type in its text.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt32(buffer, CurrentActiveHeroName);
		}
		
		/// <summary>
		/// Reads the id and then the 32-bit value, in the order WriteImpl wrote them.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			CurrentActiveHeroName = MessageUtil.ReadInt32(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise the result is IsEquals of a fresh
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgChangeActiveHero temp = obj as CgChangeActiveHero;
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
			sb.Append("CgChangeActiveHero [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("CurrentActiveHeroName = ");
			sb.Append(CurrentActiveHeroName);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
