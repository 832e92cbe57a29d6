/*
 * Defines message type 123, whose only payload is the player id, written and read as a single
 * 64-bit integer.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[123]=CG_PLAYER_QUIT
	/// </summary>
	public class CgPlayerQuit : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 until ReadImpl or the setter fills it.
		/// </summary>
		public CgPlayerQuit() : base()
		{
		}

		public CgPlayerQuit(long PlayerId)
		{
			this.PlayerId = PlayerId;
		}

		public long PlayerId { get; set; }

		public override short Type
		{
			get
			{
				return 123;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_PLAYER_QUIT";
			}
		}

		/// <summary>
		/// Always throws an ArgumentException that names the requested type code.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local "+type+"'s class does not exist");
		}

		/// <summary>
		/// The body is just PlayerId, and ReadImpl reads back that same single value.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
		}

		public override bool Equals(object obj)
		{
			CgPlayerQuit target = obj as CgPlayerQuit;
			if(target == null)
			{
				return false;
			}
			
			bool ret = new EqualsBuilder()
				.IsEquals;
			return ret;
		}

		public override int GetHashCode()
		{
			return new HashCodeBuilder()
				.HashCode;
		}

		/// <summary>
		/// For PlayerId 12 this gives "CgPlayerQuit [PlayerId = 12]".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgPlayerQuit [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
