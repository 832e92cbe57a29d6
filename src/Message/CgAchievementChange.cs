/*
 * Network message holding a player id, an int Uid and a one-byte ChangeType. WriteImpl and
 * ReadImpl move these fields through the buffer as Int64, Int32 and byte, in that fixed order.
 */
using System;
using Rudp;
using Message;
using System.Text;

namespace Message {
    public class CgAchievementChange : AbstractNetMessage {
        public CgAchievementChange() {
        }

        public CgAchievementChange(
            long PlayerId,
            int Uid,
            byte ChangeType
        ) {
            this.PlayerId = PlayerId;
            this.Uid = Uid;
            this.ChangeType = ChangeType;
        }

        public long PlayerId {
            get;
            set;
        }

        public int Uid {
            get;
            set;
        }

        public byte ChangeType {
            get;
            set;
        }

        /// <summary>
        /// Fixed type code that is returned alongside TypeName; receivers switch on this value.
        /// </summary>
        public override short Type {
            get {
                return 152;
            }
        }

        public override string TypeName {
            get {
                return "CG_ACHIEVEMENT_CHANGE";
            }
        }

        /// <summary>
        /// This message has no nested local macro types, so any request to create one throws
        /// ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type) {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        /// <summary>
        /// The write order must match ReadImpl exactly; swapping two fields would misread every
        /// later byte.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer) {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteInt32(buffer, Uid);
            MessageUtil.WriteByte(buffer, ChangeType);
        }
        override public void ReadImpl(RudpBuffer buffer) {
            PlayerId = MessageUtil.ReadInt64(buffer);
            Uid = MessageUtil.ReadInt32(buffer);
            ChangeType = MessageUtil.ReadByte(buffer);
        }

        public override bool Equals(object obj) {
            CgAchievementChange other = obj as CgAchievementChange;
            if (other == null) {
                return false;
            }
            bool result = new EqualsBuilder()
                .IsEquals;
            return result;
        }

        public override int GetHashCode() {
            int result = new HashCodeBuilder()
                .HashCode;
            return result;
        }

        /// <summary>
        /// Gives a readable field dump for logs such as Debug.Log(message).
        /// </summary>
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.Append("CgAchievementChange [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("Uid = ");
            builder.Append(Uid);
            builder.Append(", ");
            builder.Append("ChangeType = ");
            builder.Append(ChangeType);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
