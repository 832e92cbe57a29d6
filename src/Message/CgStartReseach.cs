/*
 * Sends four numbers as message type 139: a 64-bit player id, a 32-bit LeftTime, a 64-bit
 * LastCheckedTime and a 32-bit UpgradingTroopType. WriteImpl and ReadImpl use the same sequence,
 * and the widths alternate between 64 and 32 bits. Changing the order or the width of one field in
 * only one method therefore shifts every field after it.
 */
using System;
using System.Text;

namespace Message {
        public class CgStartReseach : AbstractNetMessage {

                public CgStartReseach() {
                }

                /// <summary>
                /// Sets all four fields. The parameterless constructor leaves them at zero for
                /// ReadImpl to fill.
                /// </summary>
                public CgStartReseach(long PlayerId, int LeftTime, long LastCheckedTime, int UpgradingTroopType) {
                    this.PlayerId = PlayerId;
                    this.LeftTime = LeftTime;
                    this.LastCheckedTime = LastCheckedTime;
                    this.UpgradingTroopType = UpgradingTroopType;
                }

                public long PlayerId { get; set; }

                public int LeftTime { get; set; }

                public long LastCheckedTime { get; set; }

                public int UpgradingTroopType { get; set; }

                public override short Type { get { return 139; } }

                public override string TypeName { get { return "CG_START_RESEACH"; } }

                /// <summary>
                /// Every type code is refused with an ArgumentException. No local object exists for
                /// this message.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
        		// LeftTime is written as 32 bits while LastCheckedTime after it uses 64. ReadImpl
        		// must call the matching widths in the same order.
        		MessageUtil.WriteInt32(buffer, LeftTime);
        		MessageUtil.WriteInt64(buffer, LastCheckedTime);
        		MessageUtil.WriteInt32(buffer, UpgradingTroopType);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
        		LeftTime = MessageUtil.ReadInt32(buffer);
        		LastCheckedTime = MessageUtil.ReadInt64(buffer);
        		UpgradingTroopType = MessageUtil.ReadInt32(buffer);
                }

        	public override bool Equals(Object obj) {
				CgStartReseach message = obj as CgStartReseach;

				// The as-cast makes null out of null input and out of other classes, returning
				// false in both cases.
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
        	/// Example output: "CgStartReseach [PlayerId = 1, LeftTime = 60, LastCheckedTime =
        	/// 1000, UpgradingTroopType = 2]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgStartReseach [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("LeftTime = ");
        		str.Append(LeftTime);
        		str.Append(", ");
        		str.Append("LastCheckedTime = ");
        		str.Append(LastCheckedTime);
        		str.Append(", ");
        		str.Append("UpgradingTroopType = ");
        		str.Append(UpgradingTroopType);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
