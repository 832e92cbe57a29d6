/*
 * Carries a player id and two strings, TypeId and OrderId, as message type 412. WriteImpl writes
 * the 64-bit id and then both strings through MessageUtil.WriteString. ReadImpl reads them back in
 * the same order. Because the two strings share an encoding, swapping them in only one method
 * would exchange their values rather than fail.
 */
using System;
using System.Text;

namespace Message {
        public class CgTbtCheckIap : AbstractNetMessage {

                public CgTbtCheckIap() {
                }

                /// <summary>
                /// Sets all three fields. With the parameterless constructor both strings start as
                /// null until ReadImpl or the setters assign them.
                /// </summary>
                public CgTbtCheckIap(long PlayerId, string TypeId, string OrderId) {
                    this.PlayerId = PlayerId;
                    this.TypeId = TypeId;
                    this.OrderId = OrderId;
                }

                public long PlayerId { get; set; }

                public string TypeId { get; set; }

                public string OrderId { get; set; }

                public override short Type { get { return 412; } }

                public override string TypeName { get { return "CG_TBT_CHECK_IAP"; } }

                /// <summary>
                /// Every type code makes this throw ArgumentException. No local object is created.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
        		MessageUtil.WriteString(buffer, TypeId);
        		MessageUtil.WriteString(buffer, OrderId);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
        		TypeId = MessageUtil.ReadString(buffer);
        		OrderId = MessageUtil.ReadString(buffer);
                }

        	public override bool Equals(Object obj) {
				CgTbtCheckIap message = obj as CgTbtCheckIap;

				// A null argument or an object of another class becomes null through the as-cast
				// and yields false.
				if (message == null) {
					return false;
				}

				bool isEquals = true;
				isEquals = new EqualsBuilder()
					.IsEquals;

				return isEquals;
        	}

        	public override int GetHashCode() {
				int hashCode = new HashCodeBuilder()
					.HashCode;
				return hashCode;
        	}

        	/// <summary>
        	/// StringBuilder.Append appends nothing for a null string, so unset ids print as empty,
        	/// as in "TypeId = , ".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgTbtCheckIap [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("TypeId = ");
        		str.Append(TypeId);
        		str.Append(", ");
        		str.Append("OrderId = ");
        		str.Append(OrderId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
