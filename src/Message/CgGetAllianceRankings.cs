/*
 * Defines the CG_GET_ALLIANCE_RANKINGS message, carrying one 64-bit PlayerId. WriteImpl writes it
 * to a RudpBuffer and ReadImpl reads it back through MessageUtil. Type returns the MessageType
 * code as a short and TypeName the matching text.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetAllianceRankings : AbstractNetMessage
    {
        public CgGetAllianceRankings()
        {
        }

        public CgGetAllianceRankings(long PlayerId)
        {
            this.PlayerId = PlayerId;
        }

        public long PlayerId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_ALLIANCE_RANKINGS; }
        }

        public override String TypeName
        {
            get { return "CG_GET_ALLIANCE_RANKINGS"; }
        }

        /// <summary>
        /// Throws ArgumentException for every type code passed in.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
        }

        /// <summary>
        /// Must stay in step with WriteImpl: one Int64 and nothing else.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// A null argument, or an object that is not a CgGetAllianceRankings, gives false; in other
        /// cases the method returns the value of a new EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetAllianceRankings o = obj as CgGetAllianceRankings;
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
        /// Output looks like CgGetAllianceRankings [PlayerId = 42].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetAllianceRankings [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
