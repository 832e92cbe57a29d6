/*
 * Wraps a player id and a TypeId string as the CG_FAKE_CHECK_IAP network message. WriteImpl writes
 * the 64-bit id and then the string through MessageUtil, and ReadImpl reads them back in that
 * order. A change to one method must be mirrored in the other.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgFakeCheckIap : AbstractNetMessage
    {
        public CgFakeCheckIap()
        {
        }

        public CgFakeCheckIap(long PlayerId, String TypeId)
        {
            this.PlayerId = PlayerId;
            this.TypeId = TypeId;
        }

        public long PlayerId { get; set; }
        public String TypeId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_FAKE_CHECK_IAP; }
        }

        public override String TypeName
        {
            get { return "CG_FAKE_CHECK_IAP"; }
        }

        /// <summary>
        /// Rejects every type code with an ArgumentException that names it.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteString(buffer, TypeId);
        }

        /// <summary>
        /// Field order must match WriteImpl exactly, because each read consumes whatever the
        /// matching write put at that position.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            TypeId = MessageUtil.ReadString(buffer);
        }


        /// <summary>
        /// Returns false for null or for an argument that is not a CgFakeCheckIap; otherwise the
        /// answer comes from a new EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgFakeCheckIap o = obj as CgFakeCheckIap;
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
        /// Builds text of the form CgFakeCheckIap [PlayerId = 7, TypeId = abc].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgFakeCheckIap [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("TypeId = ");
            buf.Append(TypeId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
