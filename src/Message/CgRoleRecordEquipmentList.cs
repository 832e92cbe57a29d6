/*
 * Sends a player id together with an array of RecordEquipmentInfoMacro entries as message type
 * 116. The array is framed by a 32-bit count: WriteImpl writes -1 for a null array, otherwise the
 * length followed by each element through WriteMacro. ReadImpl reverses this, rebuilding the array
 * only for a count of zero or more. That lets null and empty arrays survive the round trip as
 * different values.
 */
using System;
using System.Text;

namespace Message {
        public class CgRoleRecordEquipmentList : AbstractNetMessage {

                public CgRoleRecordEquipmentList() {
                }

                public CgRoleRecordEquipmentList(long PlayerId, RecordEquipmentInfoMacro[] EquipmentInfoList) {
                    this.PlayerId = PlayerId;
                    this.EquipmentInfoList = EquipmentInfoList;
                }

                public long PlayerId { get; set; }

                public RecordEquipmentInfoMacro[] EquipmentInfoList { get; set; }

                public override short Type { get { return 116; } }

                public override string TypeName { get { return "CG_ROLE_RECORD_EQUIPMENT_LIST"; } }

                /// <summary>
                /// Throws ArgumentException for any type code and never returns an object.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
		// The -1 marker records a null array so it is not confused with an empty one, which writes
		// 0 and no elements.
		if(EquipmentInfoList == null) {
			MessageUtil.WriteInt32(buffer, -1);
		} else {
			// Example: an array of 3 entries writes the count 3, then three macros in index order.
			MessageUtil.WriteInt32(buffer, EquipmentInfoList.Length);
			foreach(RecordEquipmentInfoMacro tmp in EquipmentInfoList) {
        		MessageUtil.WriteMacro(buffer, tmp);
			}
		}
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
		{
			int len = MessageUtil.ReadInt32(buffer);
			// A negative count, such as the -1 written for null, skips assignment, so
			// EquipmentInfoList keeps its previous value. On a fresh instance that value is null.
			// A count of 0 yields an empty array.
			if(len >= 0) {
				EquipmentInfoList = new RecordEquipmentInfoMacro[len];
				for(int i = 0; i < len; i++) {
				// Each element is cast to RecordEquipmentInfoMacro, which throws
				// InvalidCastException if ReadMacro returns another macro class.
				EquipmentInfoList[i] = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
				}
			}
		}
                }

        	public override bool Equals(Object obj) {
				CgRoleRecordEquipmentList message = obj as CgRoleRecordEquipmentList;

				// The as-cast maps null and foreign objects to null, returning false.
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
        		str.Append("CgRoleRecordEquipmentList [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("EquipmentInfoList = ");
        		str.Append(EquipmentInfoList);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
