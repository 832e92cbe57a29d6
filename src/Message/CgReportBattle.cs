/*
 * Serializes the outcome of a battle between two uids as message type 201. It holds two 64-bit
 * ids, two 16-bit battle numbers, a byte-sized battle type and a nested BattleReportMacro.
 * WriteImpl and ReadImpl walk the fields in the same fixed order. If a field is reordered in one
 * and not the other, every later field is read from the wrong place in the buffer. The report
 * travels through MessageUtil's macro routines, so its own layout is handled by that macro rather
 * than here.
 */
using System;
using System.Text;

namespace Message {
        public class CgReportBattle : AbstractNetMessage {

                public CgReportBattle() {
                }

                /// <summary>
                /// Fills all six fields at once. The parameterless constructor leaves the numbers
                /// at zero and Report null until ReadImpl or the setters assign them.
                /// </summary>
                public CgReportBattle(long AttackerUid, long DefenderUid, short BattleId, byte BattleType, short RevengeBattleId, BattleReportMacro Report) {
                    this.AttackerUid = AttackerUid;
                    this.DefenderUid = DefenderUid;
                    this.BattleId = BattleId;
                    this.BattleType = BattleType;
                    this.RevengeBattleId = RevengeBattleId;
                    this.Report = Report;
                }

                public long AttackerUid { get; set; }

                public long DefenderUid { get; set; }

                public short BattleId { get; set; }

                public byte BattleType { get; set; }

                public short RevengeBattleId { get; set; }

                public BattleReportMacro Report { get; set; }

                public override short Type { get { return 201; } }

                public override string TypeName { get { return "CG_REPORT_BATTLE"; } }

                /// <summary>
                /// Any type code passed in ends in an ArgumentException. This class never creates a
                /// local object.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                /// <summary>
                /// The order here is AttackerUid, DefenderUid, BattleId, BattleType,
                /// RevengeBattleId, Report. ReadImpl below must consume exactly this sequence.
                /// </summary>
                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, AttackerUid);
        		MessageUtil.WriteInt64(buffer, DefenderUid);
        		MessageUtil.WriteInt16(buffer, BattleId);
        		MessageUtil.WriteByte(buffer, BattleType);
        		MessageUtil.WriteInt16(buffer, RevengeBattleId);
        		// The nested report goes last, after all fixed-width fields, and is written by
        		// MessageUtil.WriteMacro.
        		MessageUtil.WriteMacro(buffer, Report);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		AttackerUid = MessageUtil.ReadInt64(buffer);
        		DefenderUid = MessageUtil.ReadInt64(buffer);
        		BattleId = MessageUtil.ReadInt16(buffer);
        		BattleType = MessageUtil.ReadByte(buffer);
        		RevengeBattleId = MessageUtil.ReadInt16(buffer);
        		// ReadMacro's result is cast to BattleReportMacro. A macro of another class throws
        		// InvalidCastException, while a null result casts to null.
        		Report = (BattleReportMacro)MessageUtil.ReadMacro(buffer);
                }

        	public override bool Equals(Object obj) {
				CgReportBattle message = obj as CgReportBattle;

				// The as-cast turns both null and foreign objects into null, so either returns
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

        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgReportBattle [");
        		str.Append("AttackerUid = ");
        		str.Append(AttackerUid);
        		str.Append(", ");
        		str.Append("DefenderUid = ");
        		str.Append(DefenderUid);
        		str.Append(", ");
        		str.Append("BattleId = ");
        		str.Append(BattleId);
        		str.Append(", ");
        		str.Append("BattleType = ");
        		str.Append(BattleType);
        		str.Append(", ");
        		str.Append("RevengeBattleId = ");
        		str.Append(RevengeBattleId);
        		str.Append(", ");
        		str.Append("Report = ");
        		// StringBuilder.Append(object) appends nothing for null, so an unset report prints
        		// as "Report = ]".
        		str.Append(Report);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
