/*
 * Defines the CG_GET_PLAYER_RANKINGS message, carrying only a 64-bit PlayerId. WriteImpl writes it
 * and ReadImpl reads it through MessageUtil. Type and TypeName tie the object to its MessageType
 * code and that code's text.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetPlayerRankings : AbstractNetMessage
    {
        public CgGetPlayerRankings()
        {
        }

        public CgGetPlayerRankings(long PlayerId)
        {
            this.PlayerId = PlayerId;
        }

        public long PlayerId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_PLAYER_RANKINGS; }
        }

        public override String TypeName
        {
            get { return "CG_GET_PLAYER_RANKINGS"; }
        }

        /// <summary>
        /// Throws ArgumentException for any type code, naming it.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        /// <summary>
        /// The body layout matches CgGetActivityPlayerRankings: one Int64.
        /// </summary>
        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// Null or another type returns false; otherwise a new EqualsBuilder gives the result.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetPlayerRankings o = obj as CgGetPlayerRankings;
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
        /// Renders as CgGetPlayerRankings [PlayerId = 42].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetPlayerRankings [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
