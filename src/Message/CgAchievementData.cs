/*
 * Network message carrying a player id, an achievement macro and a map from int keys to completion
 * counts. The map goes on the wire as an Int16 entry count followed by key/value Int32 pairs, with
 * -1 marking a null map.
 */
using System;
using Rudp;
using Message;
using System.Text;
using System.Collections.Generic;

namespace Message {
    public class CgAchievementData : AbstractNetMessage {
        public CgAchievementData() {
        }

        public CgAchievementData(
            long PlayerId,
            AchievementDataMacro AchievementData,
            Dictionary<int, int> CompleteNumMap
        ) {
            this.PlayerId = PlayerId;
            this.AchievementData = AchievementData;
            this.CompleteNumMap = CompleteNumMap;
        }

        public long PlayerId {
            get;
            set;
        }

        public AchievementDataMacro AchievementData {
            get;
            set;
        }

        public Dictionary<int, int> CompleteNumMap {
            get;
            set;
        }

        /// <summary>
        /// Fixed type code that is returned alongside TypeName.
        /// </summary>
        public override short Type {
            get {
                return 151;
            }
        }

        public override string TypeName {
            get {
                return "CG_ACHIEVEMENT_DATA";
            }
        }

        /// <summary>
        /// No local macro types exist for this message, so creating one always throws.
        /// </summary>
        protected override AbstractMacro NewLocal(short type) {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        override public void WriteImpl(RudpBuffer buffer) {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteMacro(buffer, AchievementData);
            // -1 lets the reader tell a null map from an empty one, which is written as count 0.
            if (CompleteNumMap == null) {
                MessageUtil.WriteInt16(buffer, -1);
            } else {
                MessageUtil.WriteInt16(buffer, (short)CompleteNumMap.Count);
                foreach (KeyValuePair<int, int> entry in CompleteNumMap) {
                    MessageUtil.WriteInt32(buffer, entry.Key);
                    MessageUtil.WriteInt32(buffer, entry.Value);
                }
            }
        }
        /// <summary>
        /// Reads the fields in the same order WriteImpl wrote them: id, macro, then the map.
        /// </summary>
        override public void ReadImpl(RudpBuffer buffer) {
            PlayerId = MessageUtil.ReadInt64(buffer);
            // The cast throws if the stream holds a different macro type at this point.
            AchievementData = (AchievementDataMacro)MessageUtil.ReadMacro(buffer);
            short CompleteNumMapLength = MessageUtil.ReadInt16(buffer);
            // On a negative count the map property is not assigned, so it stays null on a freshly
            // built message.
            if (CompleteNumMapLength >= 0) {
                CompleteNumMap = new Dictionary<int, int>();
                for (int i = 0; i < CompleteNumMapLength; i++) {
                    // C# evaluates the indexer argument before the right-hand side, so the key
                    // Int32 is read before the value Int32, matching the write order. A repeated
                    // key overwrites the earlier value.
                    CompleteNumMap[MessageUtil.ReadInt32(buffer)] = MessageUtil.ReadInt32(buffer);
                }
            }
        }

        public override bool Equals(object obj) {
            CgAchievementData other = obj as CgAchievementData;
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
            builder.Append("CgAchievementData [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("AchievementData = ");
            builder.Append(AchievementData);
            builder.Append(", ");
            builder.Append("CompleteNumMap = ");
            builder.Append(CompleteNumMap);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
