/*
 * Builds the CG_GET_PLAYER_DETAILS message from two 64-bit values, Uid and PlayerId. WriteImpl
 * writes Uid first and PlayerId second through MessageUtil, and ReadImpl reads them in that same
 * order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetPlayerDetails : AbstractNetMessage
    {
        public CgGetPlayerDetails()
        {
        }

        public CgGetPlayerDetails(long Uid, long PlayerId)
        {
            this.Uid = Uid;
            this.PlayerId = PlayerId;
        }

        /// <summary>
        /// Uid is 64-bit here, unlike the Int32 Uid of CgGetBattleReplay and CgGetEquipment.
        /// </summary>
        public long Uid { get; set; }
        public long PlayerId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_PLAYER_DETAILS; }
        }

        public override String TypeName
        {
            get { return "CG_GET_PLAYER_DETAILS"; }
        }

        /// <summary>
        /// Every type code is refused with an ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, Uid);
            MessageUtil.WriteInt64(buffer, PlayerId);
        }

        /// <summary>
        /// Both fields are Int64, so a swapped read order would not fail but would exchange Uid and
        /// PlayerId; keep the order matched to WriteImpl.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            Uid = MessageUtil.ReadInt64(buffer);
            PlayerId = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// Null or non-CgGetPlayerDetails arguments give false; other arguments get the answer of a
        /// new EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetPlayerDetails o = obj as CgGetPlayerDetails;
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
        /// Prints, for example, CgGetPlayerDetails [Uid = 7, PlayerId = 42].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetPlayerDetails [");
            buf.Append("Uid = ");
            buf.Append(Uid);
            buf.Append(", ");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
