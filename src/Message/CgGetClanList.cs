/*
 * Packs the CG_GET_CLAN_LIST message: a 64-bit PlayerId, a SearchType byte and a ClanName string.
 * WriteImpl emits Int64, Byte and String in that order through MessageUtil, and ReadImpl consumes
 * the same sequence. The three fields must stay aligned on both sides.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetClanList : AbstractNetMessage
    {
        public CgGetClanList()
        {
        }

        public CgGetClanList(long PlayerId, byte SearchType, String ClanName)
        {
            this.PlayerId = PlayerId;
            this.SearchType = SearchType;
            this.ClanName = ClanName;
        }

        public long PlayerId { get; set; }
        /// <summary>
        /// SearchType and ClanName are always both sent; neither field is skipped based on the
        /// other's value.
        /// </summary>
        public byte SearchType { get; set; }
        public String ClanName { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_CLAN_LIST; }
        }

        public override String TypeName
        {
            get { return "CG_GET_CLAN_LIST"; }
        }

        /// <summary>
        /// Every type code is refused with an ArgumentException naming it.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteByte(buffer, SearchType);
            // The string is written last, after the fixed-width fields, and ReadImpl reads it last
            // as well.
            MessageUtil.WriteString(buffer, ClanName);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            SearchType = MessageUtil.ReadByte(buffer);
            ClanName = MessageUtil.ReadString(buffer);
        }


        /// <summary>
        /// Null or non-CgGetClanList arguments return false before a new EqualsBuilder is made.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetClanList o = obj as CgGetClanList;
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
        /// For example: CgGetClanList [PlayerId = 42, SearchType = 1, ClanName = Red].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetClanList [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("SearchType = ");
            buf.Append(SearchType);
            buf.Append(", ");
            buf.Append("ClanName = ");
            buf.Append(ClanName);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
