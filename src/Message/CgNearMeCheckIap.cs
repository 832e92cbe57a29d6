/*
 * Defines message type 425, which carries a player id and two strings, TypeId and OrderId, through
 * a Rudp.RudpBuffer. WriteImpl and ReadImpl handle the three fields in one fixed order, so a
 * change to either method must be made in the other or every later field is read from the wrong
 * bytes.
 */
using System;
using System.Text;

namespace Message
{
	/// <summary>
	/// 类型Id[425]=CG_NEAR_ME_CHECK_IAP
	/// </summary>
	public class CgNearMeCheckIap : AbstractNetMessage
	{

		/// <summary>
		/// Leaves PlayerId at 0 and both strings null until ReadImpl or the setters fill them.
		/// </summary>
		public CgNearMeCheckIap() : base()
		{
		}

		public CgNearMeCheckIap(long PlayerId, string TypeId, string OrderId)
		{
			this.PlayerId = PlayerId;
			this.TypeId = TypeId;
			this.OrderId = OrderId;
		}

		public long PlayerId { get; set; }

		public string TypeId { get; set; }

		public string OrderId { get; set; }

		public override short Type
		{
			get
			{
				return 425;
			}
		}

		public override string TypeName
		{
			get
			{
				return "CG_NEAR_ME_CHECK_IAP";
			}
		}

		/// <summary>
		/// Always throws an ArgumentException; for type 3 the text is "local 3's class does not
		/// exist".
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local "+type+"'s class does not exist");
		}

		/// <summary>
		/// Wire order is PlayerId as a 64-bit integer, then TypeId, then OrderId.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			Message.MessageUtil.WriteInt64(buffer,PlayerId);
			Message.MessageUtil.WriteString(buffer,TypeId);
			Message.MessageUtil.WriteString(buffer,OrderId);
		}

		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			this.PlayerId = Message.MessageUtil.ReadInt64(buffer);
			this.TypeId = Message.MessageUtil.ReadString(buffer);
			this.OrderId = Message.MessageUtil.ReadString(buffer);
		}

		public override bool Equals(object obj)
		{
			CgNearMeCheckIap target = obj as CgNearMeCheckIap;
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

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CgNearMeCheckIap [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("TypeId = ");
			sb.Append(TypeId);
			sb.Append(", ");
			sb.Append("OrderId = ");
			sb.Append(OrderId);
			sb.Append("]");
			return sb.ToString();
		}
	}

}
