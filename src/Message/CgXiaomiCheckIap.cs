/*
 * Network message with a player id and two strings, TypeId and OrderId, under a fixed type code
 * and name. WriteImpl writes the 64-bit id, then TypeId, then OrderId. ReadImpl reads the same
 * three fields in the same sequence, so the two methods must change together.
 */
using System;
using System.Text;

namespace Message
{
    public class CgXiaomiCheckIap : AbstractNetMessage
    {
        public CgXiaomiCheckIap()
        {
        }

		/// <summary>
		/// Argument order is id, TypeId, OrderId. Both strings share a type, so passing them the
		/// wrong way round still compiles.
		/// </summary>
		public CgXiaomiCheckIap(long PlayerId, string TypeId, string OrderId)
		{
			this.PlayerId = PlayerId;
			this.TypeId = TypeId;
			this.OrderId = OrderId;
		}

		public long PlayerId	{ get; set; }

		public string TypeId	{ get; set; }

		public string OrderId	{ get; set; }

        public override short Type
        {
            get { return 422; }
        }

        public override string TypeName
        {
            get { return "CG_XIAOMI_CHECK_IAP"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			MessageUtil.WriteInt64(buffer, this.PlayerId);
			// TypeId must precede OrderId to match ReadImpl. Since both are strings, swapping only
			// one side would silently exchange the two values rather than fail.
			MessageUtil.WriteString(buffer, this.TypeId);
			MessageUtil.WriteString(buffer, this.OrderId);
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			PlayerId = MessageUtil.ReadInt64(buffer);
			TypeId = MessageUtil.ReadString(buffer);
			// Last field read, mirroring the last write in WriteImpl.
			OrderId = MessageUtil.ReadString(buffer);
        }

        public override bool Equals(object obj)
        {
            // Null or an object of another type yields false before the builder is consulted.
            CgXiaomiCheckIap o = obj as CgXiaomiCheckIap;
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
            builder.Append("CgXiaomiCheckIap [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("TypeId = ");
            // A null string appends nothing, leaving just the label, as in "TypeId = , ".
            builder.Append(TypeId);
            builder.Append(", ");
            builder.Append("OrderId = ");
            builder.Append(OrderId);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
