/*
 * Packs a player id, a 32-bit Uid and three 64-bit time values as message type 147. WriteImpl
 * writes PlayerId, Uid, UpgradeNowTime, UpgradeStartTime and UpgradeEndTime in that order, and
 * ReadImpl reads them identically. Uid is the only 32-bit field and sits between 64-bit ones.
 * Moving it, or changing its width in one method only, misaligns all three times. The three times
 * share a width, so swapping two of them in one method would exchange their values without any
 * error.
 */
using System;
using System.Text;

namespace Message {
        public class CgStartUpgradeBuilding : AbstractNetMessage {

                public CgStartUpgradeBuilding() {
                }

                /// <summary>
                /// Fills all five fields. The parameterless constructor leaves them at zero until
                /// ReadImpl sets them.
                /// </summary>
                public CgStartUpgradeBuilding(long PlayerId, int Uid, long UpgradeNowTime, long UpgradeStartTime, long UpgradeEndTime) {
                    this.PlayerId = PlayerId;
                    this.Uid = Uid;
                    this.UpgradeNowTime = UpgradeNowTime;
                    this.UpgradeStartTime = UpgradeStartTime;
                    this.UpgradeEndTime = UpgradeEndTime;
                }

                public long PlayerId { get; set; }

                public int Uid { get; set; }

                public long UpgradeNowTime { get; set; }

                public long UpgradeStartTime { get; set; }

                public long UpgradeEndTime { get; set; }

                public override short Type { get { return 147; } }

                public override string TypeName { get { return "CG_START_UPGRADE_BUILDING"; } }

                /// <summary>
                /// Throws ArgumentException for any type code. This message never constructs a
                /// local object.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
        		// Uid is written with the 32-bit routine, unlike PlayerId before it, so ReadImpl
        		// must use ReadInt32 at the same position.
        		MessageUtil.WriteInt32(buffer, Uid);
        		MessageUtil.WriteInt64(buffer, UpgradeNowTime);
        		MessageUtil.WriteInt64(buffer, UpgradeStartTime);
        		MessageUtil.WriteInt64(buffer, UpgradeEndTime);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
        		Uid = MessageUtil.ReadInt32(buffer);
        		UpgradeNowTime = MessageUtil.ReadInt64(buffer);
        		UpgradeStartTime = MessageUtil.ReadInt64(buffer);
        		UpgradeEndTime = MessageUtil.ReadInt64(buffer);
                }

        	public override bool Equals(Object obj) {
				CgStartUpgradeBuilding message = obj as CgStartUpgradeBuilding;

				// Null and objects of other classes become null through the as-cast and return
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
        	/// Example output: "CgStartUpgradeBuilding [PlayerId = 1, Uid = 4, UpgradeNowTime = 10,
        	/// UpgradeStartTime = 10, UpgradeEndTime = 70]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgStartUpgradeBuilding [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("Uid = ");
        		str.Append(Uid);
        		str.Append(", ");
        		str.Append("UpgradeNowTime = ");
        		str.Append(UpgradeNowTime);
        		str.Append(", ");
        		str.Append("UpgradeStartTime = ");
        		str.Append(UpgradeStartTime);
        		str.Append(", ");
        		str.Append("UpgradeEndTime = ");
        		str.Append(UpgradeEndTime);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
