/*
 * Network message reporting which battle-log entries a player has read, as a player id plus an
 * array of short identifiers. The array is length-prefixed with an Int32, and -1 marks null.
 */
using System;
using Rudp;
using Message;
using System.Text;

namespace Message {
    public class CgBattleLogReadStatus : AbstractNetMessage {
        public CgBattleLogReadStatus() {
        }

        public CgBattleLogReadStatus(
            long PlayerId,
            short[] ReadedBattleLogList
        ) {
            this.PlayerId = PlayerId;
            this.ReadedBattleLogList = ReadedBattleLogList;
        }

        public long PlayerId {
            get;
            set;
        }

        public short[] ReadedBattleLogList {
            get;
            set;
        }

        /// <summary>
        /// Fixed type code that is returned alongside TypeName.
        /// </summary>
        public override short Type {
            get {
                return 217;
            }
        }

        public override string TypeName {
            get {
                return "CG_BATTLE_LOG_READ_STATUS";
            }
        }

        /// <summary>
        /// No local macro types exist here, so any request throws ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type) {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        /// <summary>
        /// Example encoding: PlayerId, then for [3, 7] an Int32 2 followed by Int16 3 and Int16 7;
        /// a null list writes only Int32 -1.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer) {
            MessageUtil.WriteInt64(buffer, PlayerId);
            if (ReadedBattleLogList == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, ReadedBattleLogList.Length);
                foreach (short data in ReadedBattleLogList) {
                    MessageUtil.WriteInt16(buffer, data);
                }
            }
        }
        /// <summary>
        /// Decodes the same layout as WriteImpl: the id, the Int32 count, then that many Int16
        /// values.
        /// </summary>
        override public void ReadImpl(RudpBuffer buffer) {
            PlayerId = MessageUtil.ReadInt64(buffer);
            int ReadedBattleLogListLength = MessageUtil.ReadInt32(buffer);
            // A negative count leaves ReadedBattleLogList unassigned, so it stays null on a new
            // instance; a count of 0 gives an empty array.
            if (ReadedBattleLogListLength >= 0) {
                ReadedBattleLogList = new short[ReadedBattleLogListLength];
                for (int i = 0; i < ReadedBattleLogListLength; i++) {
                    ReadedBattleLogList[i] = MessageUtil.ReadInt16(buffer);
                }
            }
        }

        public override bool Equals(object obj) {
            CgBattleLogReadStatus other = obj as CgBattleLogReadStatus;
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

        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.Append("CgBattleLogReadStatus [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("ReadedBattleLogList = ");
            builder.Append(ReadedBattleLogList);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
