/*
 * Wraps a single 64-bit player id as message type 165. WriteImpl writes PlayerId to the Rudp
 * buffer with WriteInt64, and ReadImpl reads it back with ReadInt64.
 */
using System;
using System.Text;

namespace Message {
        public class CgSellEquipment : AbstractNetMessage {

                public CgSellEquipment() {
                }

                public CgSellEquipment(long PlayerId) {
                    this.PlayerId = PlayerId;
                }

                public long PlayerId { get; set; }

                public override short Type { get { return 165; } }

                public override string TypeName { get { return "CG_SELL_EQUIPMENT"; } }

                /// <summary>
                /// Every requested type code results in an ArgumentException. No object is
                /// returned.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
                }

        	public override bool Equals(Object obj) {
				CgSellEquipment message = obj as CgSellEquipment;

				// The as-cast yields null for null input and for any other class, and both cases
				// return false.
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
        	/// Produces text such as "CgSellEquipment [PlayerId = 3]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgSellEquipment [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
