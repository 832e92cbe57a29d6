/*
 * Carries one player id as message type 176. WriteImpl writes PlayerId with
 * MessageUtil.WriteInt64, and ReadImpl restores it with ReadInt64.
 */
using System;
using System.Text;

namespace Message {
        public class CgSkipTutorial : AbstractNetMessage {

                public CgSkipTutorial() {
                }

                public CgSkipTutorial(long PlayerId) {
                    this.PlayerId = PlayerId;
                }

                public long PlayerId { get; set; }

                public override short Type { get { return 176; } }

                public override string TypeName { get { return "CG_SKIP_TUTORIAL"; } }

                /// <summary>
                /// Always throws ArgumentException naming the type code. No object is ever built.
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
				CgSkipTutorial message = obj as CgSkipTutorial;

				// The as-cast gives null both for a null argument and for a different class, so
				// the result is false.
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
        	/// Output looks like "CgSkipTutorial [PlayerId = 8]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgSkipTutorial [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
