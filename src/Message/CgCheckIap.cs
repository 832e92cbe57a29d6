/*
 * Carries a client in-app purchase check: the player id, a store-type byte, a TypeId string, the
 * receipt string and a 64-bit timestamp. WriteImpl writes these into a Rudp.RudpBuffer in that
 * order, and ReadImpl reads them back the same way. The two strings sit between fixed-width
 * values, so a change to either method's order shifts every later field.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 客户端发送IAP充值请求
    /// </summary>
	public class CgCheckIap : AbstractNetMessage
	{	
		public CgCheckIap()
		{
		}
		
		public CgCheckIap(long PlayerId, byte StoreType, string TypeId, string Receipt, long Timestamp)
		{
			this.PlayerId = PlayerId;
			this.StoreType = StoreType;
			this.TypeId = TypeId;
			this.Receipt = Receipt;
			this.Timestamp = Timestamp;
		}
		
		public long PlayerId {get;set;}

		/// <summary>
		/// A single byte, so only values from 0 to 255 fit.
		/// </summary>
		public byte StoreType {get;set;}

		public string TypeId {get;set;}

		public string Receipt {get;set;}

		/// <summary>
		/// Carried as a raw 64-bit number; this class neither checks nor converts it.
		/// </summary>
		public long Timestamp {get;set;}
		
		public override short Type {
			get { return 401; }
		}

		public override string TypeName { 
			get { return "CG_CHECK_IAP"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException naming the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		/// <summary>
		/// TypeId and Receipt are both strings, so swapping them here alone would still parse but
		/// would exchange their contents.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteByte(buffer, StoreType);
			MessageUtil.WriteString(buffer, TypeId);
			MessageUtil.WriteString(buffer, Receipt);
			MessageUtil.WriteInt64(buffer, Timestamp);
		}
		
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			StoreType = MessageUtil.ReadByte(buffer);
			TypeId = MessageUtil.ReadString(buffer);
			Receipt = MessageUtil.ReadString(buffer);
			Timestamp = MessageUtil.ReadInt64(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise it returns IsEquals of a fresh
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgCheckIap temp = obj as CgCheckIap;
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
			sb.Append("CgCheckIap [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("StoreType = ");
			sb.Append(StoreType);
			sb.Append(", ");
			sb.Append("TypeId = ");
			sb.Append(TypeId);
			sb.Append(", ");
			sb.Append("Receipt = ");
			// The whole receipt string is appended, however long it is.
			sb.Append(Receipt);
			sb.Append(", ");
			sb.Append("Timestamp = ");
			sb.Append(Timestamp);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
