/*
 * Pairs a 64-bit player id with a 32-bit title id as message type 178. WriteImpl writes PlayerId
 * and then TitleId, and ReadImpl reads them in that same order. The two fields have different
 * widths, so reversing the order in one method misreads both.
 */
using System;
using System.Text;

namespace Message {
        public class CgSetCurrentTitle : AbstractNetMessage {

                public CgSetCurrentTitle() {
                }

                /// <summary>
                /// Assigns both fields. The parameterless constructor leaves them at zero until
                /// ReadImpl runs.
                /// </summary>
                public CgSetCurrentTitle(long PlayerId, int TitleId) {
                    this.PlayerId = PlayerId;
                    this.TitleId = TitleId;
                }

                public long PlayerId { get; set; }

                public int TitleId { get; set; }

                public override short Type { get { return 178; } }

                public override string TypeName { get { return "CG_SET_CURRENT_TITLE"; } }

                /// <summary>
                /// Throws ArgumentException for any code. This class creates no local objects.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
        		MessageUtil.WriteInt32(buffer, TitleId);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
        		TitleId = MessageUtil.ReadInt32(buffer);
                }

        	public override bool Equals(Object obj) {
				CgSetCurrentTitle message = obj as CgSetCurrentTitle;

				// Null and objects of other classes both become null via the as-cast and return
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
        	/// Example output: "CgSetCurrentTitle [PlayerId = 5, TitleId = 20]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgSetCurrentTitle [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("TitleId = ");
        		str.Append(TitleId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
