/*
 * Carries a player id and one nested ActivityQuestMacro as message type 653. WriteImpl writes the
 * id with WriteInt64 and then the quest with WriteMacro. ReadImpl reads the id first and casts
 * ReadMacro's result to ActivityQuestMacro, mirroring that order.
 */
using System;
using System.Text;

namespace Message {
        public class CgUpdateActivityQuest : AbstractNetMessage {

                public CgUpdateActivityQuest() {
                }

                /// <summary>
                /// Sets both fields. The parameterless constructor leaves Quest null until it is
                /// read or assigned.
                /// </summary>
                public CgUpdateActivityQuest(long PlayerId, ActivityQuestMacro Quest) {
                    this.PlayerId = PlayerId;
                    this.Quest = Quest;
                }

                public long PlayerId { get; set; }

                public ActivityQuestMacro Quest { get; set; }

                public override short Type { get { return 653; } }

                public override string TypeName { get { return "CG_UPDATE_ACTIVITY_QUEST"; } }

                /// <summary>
                /// Every type code is rejected with ArgumentException. This class never builds a
                /// local object.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
        		MessageUtil.WriteMacro(buffer, Quest);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
        		// A macro of any other class makes this cast throw InvalidCastException, while a
        		// null result stays null.
        		Quest = (ActivityQuestMacro)MessageUtil.ReadMacro(buffer);
                }

        	public override bool Equals(Object obj) {
				CgUpdateActivityQuest message = obj as CgUpdateActivityQuest;

				// Null input and objects of other classes become null via the as-cast and return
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
        	/// An unset Quest contributes nothing through Append(object), producing "Quest = ]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgUpdateActivityQuest [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("Quest = ");
        		str.Append(Quest);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
