/*
 * Defines the CG_GET_CLAN_MEMBER_LIST message from a 64-bit ClanId and an IsSelf flag. WriteImpl
 * writes the id and then the flag through MessageUtil, and ReadImpl reads them in the same order.
 * The message carries no PlayerId.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetClanMemberList : AbstractNetMessage
    {
        public CgGetClanMemberList()
        {
        }

        public CgGetClanMemberList(long ClanId, bool IsSelf)
        {
            this.ClanId = ClanId;
            this.IsSelf = IsSelf;
        }

        public long ClanId { get; set; }
        public bool IsSelf { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_CLAN_MEMBER_LIST; }
        }

        public override String TypeName
        {
            get { return "CG_GET_CLAN_MEMBER_LIST"; }
        }

        /// <summary>
        /// Every type code results in an ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, ClanId);
            // The flag is written after the id, so ReadImpl must call ReadBool only after
            // ReadInt64.
            MessageUtil.WriteBool(buffer, IsSelf);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            ClanId = MessageUtil.ReadInt64(buffer);
            IsSelf = MessageUtil.ReadBool(buffer);
        }


        /// <summary>
        /// Returns false for null or another type; other arguments are judged by a new
        /// EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetClanMemberList o = obj as CgGetClanMemberList;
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
        /// Appending a bool gives True or False, as in CgGetClanMemberList [ClanId = 900, IsSelf =
        /// True].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetClanMemberList [");
            buf.Append("ClanId = ");
            buf.Append(ClanId);
            buf.Append(", ");
            buf.Append("IsSelf = ");
            buf.Append(IsSelf);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
