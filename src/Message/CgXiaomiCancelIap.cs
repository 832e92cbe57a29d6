/*
 * Network message holding a player id and an order id string, with a fixed type code and name.
 * WriteImpl sends the 64-bit id and then the string through MessageUtil, and ReadImpl reads them
 * back in that order. A field added to one method must go in the same place in the other.
 */
using System;
using System.Text;

namespace Message
{
    public class CgXiaomiCancelIap : AbstractNetMessage
    {
        public CgXiaomiCancelIap()
        {
        }

		public CgXiaomiCancelIap(long PlayerId, string OrderId)
		{
			this.PlayerId = PlayerId;
			this.OrderId = OrderId;
		}

		public long PlayerId	{ get; set; }

		public string OrderId	{ get; set; }

        public override short Type
        {
            get { return 424; }
        }

        public override string TypeName
        {
            get { return "CG_XIAOMI_CANCEL_IAP"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            // Each call throws ArgumentException with the requested type in its text, whatever
            // that type is.
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			MessageUtil.WriteInt64(buffer, this.PlayerId);
			MessageUtil.WriteString(buffer, this.OrderId);
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			// The id has to be read first because WriteImpl put it first; reading the string first
			// would misalign every later read from the buffer.
			PlayerId = MessageUtil.ReadInt64(buffer);
			OrderId = MessageUtil.ReadString(buffer);
        }

        public override bool Equals(object obj)
        {
            // Null or an object of another type yields false before the builder is consulted.
            CgXiaomiCancelIap o = obj as CgXiaomiCancelIap;
            if(o == null) {
                return false;
            }
            bool result = new EqualsBuilder()
						.IsEquals;
            return result;
        }

        public override int GetHashCode()
        {
            int result = new HashCodeBuilder()
						.HashCode;
            return result;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("CgXiaomiCancelIap [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("OrderId = ");
            // A null OrderId appends nothing, so the output ends in "OrderId = ]".
            builder.Append(OrderId);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
