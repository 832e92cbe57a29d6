/*
 * Carries one player id as a network message with type code 122. WriteImpl puts PlayerId into an
 * Rudp buffer through MessageUtil.WriteInt64, and ReadImpl reads it back with ReadInt64 into the
 * same property.
 */
using System;
using System.Text;

namespace Message {
        public class CgRemoveRecordData : AbstractNetMessage {

                public CgRemoveRecordData() {
                }

                public CgRemoveRecordData(long PlayerId) {
                    this.PlayerId = PlayerId;
                }

                public long PlayerId { get; set; }

                public override short Type { get { return 122; } }

                public override string TypeName { get { return "CG_REMOVE_RECORD_DATA"; } }

                /// <summary>
                /// Every type code is rejected here. No object is ever built, and an
                /// ArgumentException naming the code is thrown instead.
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
				CgRemoveRecordData message = obj as CgRemoveRecordData;

				// The as-cast yields null both for a null argument and for an object of any other
				// class, so both cases return false.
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
        	/// Builds text such as "CgRemoveRecordData [PlayerId = 42]" for logging.
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgRemoveRecordData [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
