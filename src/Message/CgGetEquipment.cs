/*
 * Defines the CG_GET_EQUIPMENT message: a 64-bit PlayerId followed by a 32-bit Uid. WriteImpl
 * writes them through MessageUtil, and ReadImpl reads them back in the same order and widths.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetEquipment : AbstractNetMessage
    {
        public CgGetEquipment()
        {
        }

        public CgGetEquipment(long PlayerId, int Uid)
        {
            this.PlayerId = PlayerId;
            this.Uid = Uid;
        }

        public long PlayerId { get; set; }
        /// <summary>
        /// Sent as an Int32, so ReadImpl must use ReadInt32 rather than ReadInt64 for this field.
        /// </summary>
        public int Uid { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_EQUIPMENT; }
        }

        public override String TypeName
        {
            get { return "CG_GET_EQUIPMENT"; }
        }

        /// <summary>
        /// Refuses every type code with an ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteInt32(buffer, Uid);
        }

        /// <summary>
        /// The read order must mirror WriteImpl; reading Uid first would misread both fields.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            Uid = MessageUtil.ReadInt32(buffer);
        }


        /// <summary>
        /// Returns false for null or a non-CgGetEquipment object; otherwise uses a new
        /// EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetEquipment o = obj as CgGetEquipment;
            if (o == null)
            {
                return false;
            }


            bool isEquals = new EqualsBuilder().IsEquals;
            return isEquals;
        }

        public override int GetHashCode()
        {
            HashCodeBuilder hashs = new HashCodeBuilder();
            return hashs.HashCode;
        }

        /// <summary>
        /// Gives, for example, CgGetEquipment [PlayerId = 42, Uid = 7].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetEquipment [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("Uid = ");
            buf.Append(Uid);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
