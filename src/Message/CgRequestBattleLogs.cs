/*
 * Sends one 64-bit value, Uid, as message type 216. WriteImpl writes it with
 * MessageUtil.WriteInt64, and ReadImpl reads it back into Uid with ReadInt64.
 */
using System;
using System.Text;

namespace Message {
        public class CgRequestBattleLogs : AbstractNetMessage {

                public CgRequestBattleLogs() {
                }

                public CgRequestBattleLogs(long Uid) {
                    this.Uid = Uid;
                }

                public long Uid { get; set; }

                public override short Type { get { return 216; } }

                public override string TypeName { get { return "CG_REQUEST_BATTLE_LOGS"; } }

                /// <summary>
                /// Throws ArgumentException for any type code. There is no case in which an object
                /// is returned.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, Uid);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		Uid = MessageUtil.ReadInt64(buffer);
                }

        	public override bool Equals(Object obj) {
				CgRequestBattleLogs message = obj as CgRequestBattleLogs;

				// The as-cast gives null for null input and for other classes, and both lead to
				// false.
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
        	/// Output looks like "CgRequestBattleLogs [Uid = 9]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgRequestBattleLogs [");
        		str.Append("Uid = ");
        		str.Append(Uid);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
