/*
 * Wraps a single player id as message type 103. WriteImpl stores PlayerId with
 * MessageUtil.WriteInt64, and ReadImpl restores it with ReadInt64 in the same position.
 */
using System;
using System.Text;

namespace Message {
        public class CgRequestAllInfo : AbstractNetMessage {

                public CgRequestAllInfo() {
                }

                public CgRequestAllInfo(long PlayerId) {
                    this.PlayerId = PlayerId;
                }

                public long PlayerId { get; set; }

                public override short Type { get { return 103; } }

                public override string TypeName { get { return "CG_REQUEST_ALL_INFO"; } }

                /// <summary>
                /// Rejects every type code by throwing ArgumentException. No local object is ever
                /// produced.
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
				CgRequestAllInfo message = obj as CgRequestAllInfo;

				// A null argument and an object of a different class both become null through the
				// as-cast and return false.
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
        	/// Produces text such as "CgRequestAllInfo [PlayerId = 7]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgRequestAllInfo [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
