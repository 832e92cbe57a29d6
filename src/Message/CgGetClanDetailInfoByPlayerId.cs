/*
 * Defines the CG_GET_CLAN_DETAIL_INFO_BY_PLAYER_ID message, which carries only a 64-bit PlayerId.
 * WriteImpl and ReadImpl move that value through MessageUtil as one Int64 field. Type and TypeName
 * link the object to its MessageType entry.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetClanDetailInfoByPlayerId : AbstractNetMessage
    {
        public CgGetClanDetailInfoByPlayerId()
        {
        }

        public CgGetClanDetailInfoByPlayerId(long PlayerId)
        {
            this.PlayerId = PlayerId;
        }

        /// <summary>
        /// The body has the same shape as in CgGetClanDetailInfoByClanId: one Int64.
        /// </summary>
        public long PlayerId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_CLAN_DETAIL_INFO_BY_PLAYER_ID; }
        }

        public override String TypeName
        {
            get { return "CG_GET_CLAN_DETAIL_INFO_BY_PLAYER_ID"; }
        }

        /// <summary>
        /// Rejects any type code with an ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// Returns false for null or another type; otherwise uses a new EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetClanDetailInfoByPlayerId o = obj as CgGetClanDetailInfoByPlayerId;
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
        /// Renders as CgGetClanDetailInfoByPlayerId [PlayerId = 42].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetClanDetailInfoByPlayerId [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
