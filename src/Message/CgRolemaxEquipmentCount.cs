using System;
using System.Text;

namespace Message {
        /// <summary>
        /// Carries one player id as message type 131. WriteImpl writes PlayerId with
        /// MessageUtil.WriteInt64, and ReadImpl reads it back with ReadInt64 into the same
        /// property.
        /// </summary>
        public class CgRolemaxEquipmentCount : AbstractNetMessage {

                public CgRolemaxEquipmentCount() {
                }

                public CgRolemaxEquipmentCount(long PlayerId) {
                    this.PlayerId = PlayerId;
                }

                public long PlayerId { get; set; }

                public override short Type { get { return 131; } }

                public override string TypeName { get { return "CG_ROLEMAX_EQUIPMENT_COUNT"; } }

                /// <summary>
                /// No type code is accepted. The method always throws ArgumentException with the
                /// code in its text.
                /// </summary>
                protected override AbstractMacro NewLocal(short type) {
                        throw new ArgumentException("local " + type + "'s class does not exist");
                }

                public override void WriteImpl(Rudp.RudpBuffer buffer) {
        		MessageUtil.WriteInt64(buffer, PlayerId);
                }

                public override void ReadImpl(Rudp.RudpBuffer buffer) {
        		PlayerId = MessageUtil.ReadInt64(buffer);
                }

        	public override bool Equals(Object obj) {
				CgRolemaxEquipmentCount message = obj as CgRolemaxEquipmentCount;

				// Both a null argument and an object of another class become null after the
				// as-cast, so the method returns false.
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
        	/// Output takes the form "CgRolemaxEquipmentCount [PlayerId = 12]".
        	/// </summary>
        	public override string ToString() {
        		StringBuilder str = new StringBuilder();
        		str.Append("CgRolemaxEquipmentCount [");
        		str.Append("PlayerId = ");
        		str.Append(PlayerId);
        		str.Append("]");

        		return str.ToString();
        	}
        }
}
