/*
 * Holds two 64-bit ids and a 16-bit battle number as message type 218. WriteImpl emits AttackerId,
 * DefenceId and BattleId in that order, and ReadImpl reads them back in the same order. The two
 * ids share a width, so swapping them in only one method would not fail. It would silently
 * exchange the values.
 */
using System;
using System.Text;

namespace Message {
        public class CgRevenge : AbstractNetMessage {

                public CgRevenge() {
                }

                /// <summary>
                /// Sets all three fields. The parameterless constructor leaves them at zero until
                /// ReadImpl fills them.
                /// </summary>
                public CgRevenge(long AttackerId, long DefenceId, short BattleId) {
                    this.AttackerId = AttackerId;
                    this.DefenceId = DefenceId;
                    this.BattleId = BattleId;
                }

                public long AttackerId { get; set; }

                public long DefenceId { get; set; }

                public short BattleId { get; set; }

                public override short Type { get { return 218; } }

                public override string TypeName { get { return "CG_REVENGE"; } }

                /// <summary>
                /// Every call throws ArgumentException carrying the requested code. This class
                /// never builds a local object.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, AttackerId);
        		MessageUtil.WriteInt64(buffer, DefenceId);
        		// BattleId is written with the 16-bit routine, so only values in the short range
        		// are representable.
        		MessageUtil.WriteInt16(buffer, BattleId);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		AttackerId = MessageUtil.ReadInt64(buffer);
        		DefenceId = MessageUtil.ReadInt64(buffer);
        		BattleId = MessageUtil.ReadInt16(buffer);
                }

        	public override bool Equals(Object obj) {
				CgRevenge message = obj as CgRevenge;

				// Null and objects of other classes both become null through the as-cast and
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
        	/// Example output: "CgRevenge [AttackerId = 1, DefenceId = 2, BattleId = 3]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgRevenge [");
        		str.Append("AttackerId = ");
        		str.Append(AttackerId);
        		str.Append(", ");
        		str.Append("DefenceId = ");
        		str.Append(DefenceId);
        		str.Append(", ");
        		str.Append("BattleId = ");
        		str.Append(BattleId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
