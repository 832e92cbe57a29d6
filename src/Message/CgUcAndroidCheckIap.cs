/*
 * Sends a player id with two strings, TypeId and OrderId, as message type 407. Its layout matches
 * the type 412 message field for field: a 64-bit id, then TypeId, then OrderId through
 * MessageUtil's string routines. Only the type code and name tell the two apart. ReadImpl must
 * read the fields in the order WriteImpl writes them.
 */
using System;
using System.Text;

namespace Message {
        public class CgUcAndroidCheckIap : AbstractNetMessage {

                public CgUcAndroidCheckIap() {
                }

                /// <summary>
                /// Assigns all three fields. The parameterless constructor leaves both strings null
                /// until they are set or read.
                /// </summary>
                public CgUcAndroidCheckIap(long PlayerId, string TypeId, string OrderId) {
                    this.PlayerId = PlayerId;
                    this.TypeId = TypeId;
                    this.OrderId = OrderId;
                }

                public long PlayerId { get; set; }

                public string TypeId { get; set; }

                public string OrderId { get; set; }

                public override short Type { get { return 407; } }

                public override string TypeName { get { return "CG_UC_ANDROID_CHECK_IAP"; } }

                /// <summary>
                /// Throws ArgumentException for any type code. There is no path that returns an
                /// object.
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
				CgUcAndroidCheckIap message = obj as CgUcAndroidCheckIap;

				// Null input and objects of other classes become null through the as-cast, so the
				// method returns false.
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
        	/// Null strings add nothing through StringBuilder.Append, giving output such as
        	/// "CgUcAndroidCheckIap [PlayerId = 2, TypeId = , OrderId = ]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgUcAndroidCheckIap [");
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
