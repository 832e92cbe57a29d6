/*
 * Sends a player id together with one nested RecordEquipmentInfoMacro as message type 163.
 * WriteImpl writes the 64-bit id and then hands the macro to MessageUtil.WriteMacro. ReadImpl
 * reads the id and casts ReadMacro's result back to RecordEquipmentInfoMacro. The id must come
 * first in both methods, since the macro's own layout follows it in the buffer.
 */
using System;
using System.Text;

namespace Message {
        public class CgUntreatedEquipment : AbstractNetMessage {

                public CgUntreatedEquipment() {
                }

                /// <summary>
                /// Sets both fields. The parameterless constructor leaves RecordEquipmentInfo null
                /// until ReadImpl or the setter assigns it.
                /// </summary>
                public CgUntreatedEquipment(long PlayerId, RecordEquipmentInfoMacro RecordEquipmentInfo) {
                    this.PlayerId = PlayerId;
                    this.RecordEquipmentInfo = RecordEquipmentInfo;
                }

                public long PlayerId { get; set; }

                public RecordEquipmentInfoMacro RecordEquipmentInfo { get; set; }

                public override short Type { get { return 163; } }

                public override string TypeName { get { return "CG_UNTREATED_EQUIPMENT"; } }

                /// <summary>
                /// Any type code results in an ArgumentException, and no object is returned.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
        		MessageUtil.WriteMacro(buffer, RecordEquipmentInfo);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
        		// The cast throws InvalidCastException if ReadMacro returns a different macro
        		// class, while a null result stays null.
        		RecordEquipmentInfo = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
                }

        	public override bool Equals(Object obj) {
				CgUntreatedEquipment message = obj as CgUntreatedEquipment;

				// The as-cast turns null and other classes into null, so both cases return false.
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
        		str.Append("CgUntreatedEquipment [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append(", ");
        		str.Append("RecordEquipmentInfo = ");
        		// Append(object) adds nothing for null, so a missing macro prints as
        		// "RecordEquipmentInfo = ]".
        		str.Append(RecordEquipmentInfo);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
