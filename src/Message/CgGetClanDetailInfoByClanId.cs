/*
 * Defines the CG_GET_CLAN_DETAIL_INFO_BY_CLAN_ID message, whose body is a single 64-bit ClanId.
 * WriteImpl writes it and ReadImpl reads it through MessageUtil, so both methods must agree on
 * that one Int64.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetClanDetailInfoByClanId : AbstractNetMessage
    {
        public CgGetClanDetailInfoByClanId()
        {
        }

        public CgGetClanDetailInfoByClanId(long ClanId)
        {
            this.ClanId = ClanId;
        }

        /// <summary>
        /// Unlike most of these messages, the body holds no PlayerId, only ClanId.
        /// </summary>
        public long ClanId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_CLAN_DETAIL_INFO_BY_CLAN_ID; }
        }

        public override String TypeName
        {
            get { return "CG_GET_CLAN_DETAIL_INFO_BY_CLAN_ID"; }
        }

        /// <summary>
        /// Throws ArgumentException for any type code.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, ClanId);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            ClanId = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// Null or a non-matching type returns false; otherwise a new EqualsBuilder decides.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetClanDetailInfoByClanId o = obj as CgGetClanDetailInfoByClanId;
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
        /// Output example: CgGetClanDetailInfoByClanId [ClanId = 900].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetClanDetailInfoByClanId [");
            buf.Append("ClanId = ");
            buf.Append(ClanId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
