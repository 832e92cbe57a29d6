/*
 * Network message carrying a player id, a role record and five arrays of record macros covering
 * buildings, resource production, troop production, produced troops and sundry records. Each array
 * is written as an Int32 length, with -1 for null, followed by its elements as macros. ReadImpl
 * decodes the same layout in the same order and casts each macro back to its expected type.
 */
using System;
using Rudp;
using Message;
using System.Text;

namespace Message {
    public class CgAllInfo : AbstractNetMessage {
        public CgAllInfo() {
        }

        public CgAllInfo(
            long PlayerId,
            RoleRecordMacro RoleRecord,
            RecordBuildingInfoMacro[] BuildingRecords,
            RecordResourceProducingMacro[] ResourceProducingRecords,
            RecordTroopProducingMacro[] TroopProducingRecords,
            RecordTroopProducedMacro[] TroopProducedRecords,
            RecordSundryMacro[] SundryRecord
        ) {
            this.PlayerId = PlayerId;
            this.RoleRecord = RoleRecord;
            this.BuildingRecords = BuildingRecords;
            this.ResourceProducingRecords = ResourceProducingRecords;
            this.TroopProducingRecords = TroopProducingRecords;
            this.TroopProducedRecords = TroopProducedRecords;
            this.SundryRecord = SundryRecord;
        }

        public long PlayerId {
            get;
            set;
        }

        public RoleRecordMacro RoleRecord {
            get;
            set;
        }

        public RecordBuildingInfoMacro[] BuildingRecords {
            get;
            set;
        }

        public RecordResourceProducingMacro[] ResourceProducingRecords {
            get;
            set;
        }

        public RecordTroopProducingMacro[] TroopProducingRecords {
            get;
            set;
        }

        public RecordTroopProducedMacro[] TroopProducedRecords {
            get;
            set;
        }

        public RecordSundryMacro[] SundryRecord {
            get;
            set;
        }

        /// <summary>
        /// Fixed type code that is returned alongside TypeName.
        /// </summary>
        public override short Type {
            get {
                return 105;
            }
        }

        public override string TypeName {
            get {
                return "CG_ALL_INFO";
            }
        }

        /// <summary>
        /// No local macro types exist for this message; any request throws ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type) {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        /// <summary>
        /// The field order here is the wire format; ReadImpl must consume id, role record and then
        /// the arrays in exactly this sequence.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer) {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteMacro(buffer, RoleRecord);
            // A null array is written as length -1 and an empty one as 0, so the receiver can tell
            // them apart.
            if (BuildingRecords == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, BuildingRecords.Length);
                foreach (RecordBuildingInfoMacro data in BuildingRecords) {
                    MessageUtil.WriteMacro(buffer, data);
                }
            }
            // Same length-prefix scheme as BuildingRecords; this block must stay second among the
            // arrays.
            if (ResourceProducingRecords == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, ResourceProducingRecords.Length);
                foreach (RecordResourceProducingMacro data in ResourceProducingRecords) {
                    MessageUtil.WriteMacro(buffer, data);
                }
            }
            // Third array, encoded with the same -1-for-null rule.
            if (TroopProducingRecords == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, TroopProducingRecords.Length);
                foreach (RecordTroopProducingMacro data in TroopProducingRecords) {
                    MessageUtil.WriteMacro(buffer, data);
                }
            }
            // Fourth array, with the same encoding.
            if (TroopProducedRecords == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, TroopProducedRecords.Length);
                foreach (RecordTroopProducedMacro data in TroopProducedRecords) {
                    MessageUtil.WriteMacro(buffer, data);
                }
            }
            // Last array, also written as an Int32 length or -1 followed by its macros.
            if (SundryRecord == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, SundryRecord.Length);
                foreach (RecordSundryMacro data in SundryRecord) {
                    MessageUtil.WriteMacro(buffer, data);
                }
            }
        }
        /// <summary>
        /// Mirrors WriteImpl step for step; each section reads its length and then exactly that
        /// many macros.
        /// </summary>
        override public void ReadImpl(RudpBuffer buffer) {
            PlayerId = MessageUtil.ReadInt64(buffer);
            // Each ReadMacro result is cast to the expected record type, and the cast throws if
            // the stream holds a different macro at that position.
            RoleRecord = (RoleRecordMacro)MessageUtil.ReadMacro(buffer);
            int BuildingRecordsLength = MessageUtil.ReadInt32(buffer);
            // A negative length leaves the property unassigned, so it stays null on a new
            // instance. A length of 0 yields an empty array rather than null.
            if (BuildingRecordsLength >= 0) {
                BuildingRecords = new RecordBuildingInfoMacro[BuildingRecordsLength];
                for (int i = 0; i < BuildingRecordsLength; i++) {
                    BuildingRecords[i] = (RecordBuildingInfoMacro)MessageUtil.ReadMacro(buffer);
                }
            }
            int ResourceProducingRecordsLength = MessageUtil.ReadInt32(buffer);
            // Same rule: the array is created only for lengths of 0 or more.
            if (ResourceProducingRecordsLength >= 0) {
                ResourceProducingRecords = new RecordResourceProducingMacro[ResourceProducingRecordsLength];
                for (int i = 0; i < ResourceProducingRecordsLength; i++) {
                    ResourceProducingRecords[i] = (RecordResourceProducingMacro)MessageUtil.ReadMacro(buffer);
                }
            }
            int TroopProducingRecordsLength = MessageUtil.ReadInt32(buffer);
            // Same rule as the sections above, applied to TroopProducingRecords.
            if (TroopProducingRecordsLength >= 0) {
                TroopProducingRecords = new RecordTroopProducingMacro[TroopProducingRecordsLength];
                for (int i = 0; i < TroopProducingRecordsLength; i++) {
                    TroopProducingRecords[i] = (RecordTroopProducingMacro)MessageUtil.ReadMacro(buffer);
                }
            }
            int TroopProducedRecordsLength = MessageUtil.ReadInt32(buffer);
            // Same rule as the sections above, applied to TroopProducedRecords.
            if (TroopProducedRecordsLength >= 0) {
                TroopProducedRecords = new RecordTroopProducedMacro[TroopProducedRecordsLength];
                for (int i = 0; i < TroopProducedRecordsLength; i++) {
                    TroopProducedRecords[i] = (RecordTroopProducedMacro)MessageUtil.ReadMacro(buffer);
                }
            }
            int SundryRecordLength = MessageUtil.ReadInt32(buffer);
            // Final section, read last to match the write order.
            if (SundryRecordLength >= 0) {
                SundryRecord = new RecordSundryMacro[SundryRecordLength];
                for (int i = 0; i < SundryRecordLength; i++) {
                    SundryRecord[i] = (RecordSundryMacro)MessageUtil.ReadMacro(buffer);
                }
            }
        }

        public override bool Equals(object obj) {
            CgAllInfo other = obj as CgAllInfo;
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
            builder.Append("CgAllInfo [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("RoleRecord = ");
            builder.Append(RoleRecord);
            builder.Append(", ");
            builder.Append("BuildingRecords = ");
            builder.Append(BuildingRecords);
            builder.Append(", ");
            builder.Append("ResourceProducingRecords = ");
            builder.Append(ResourceProducingRecords);
            builder.Append(", ");
            builder.Append("TroopProducingRecords = ");
            builder.Append(TroopProducingRecords);
            builder.Append(", ");
            builder.Append("TroopProducedRecords = ");
            builder.Append(TroopProducedRecords);
            builder.Append(", ");
            builder.Append("SundryRecord = ");
            builder.Append(SundryRecord);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
