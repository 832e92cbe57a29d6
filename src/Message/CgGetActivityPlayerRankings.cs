/*
 * Defines the CG_GET_ACTIVITY_PLAYER_RANKINGS network message, whose only payload is a 64-bit
 * PlayerId. WriteImpl and ReadImpl move that single Int64 to and from a RudpBuffer through
 * MessageUtil. Type and TypeName tie the object to its MessageType entry.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetActivityPlayerRankings : AbstractNetMessage
    {
        public CgGetActivityPlayerRankings()
        {
        }

        public CgGetActivityPlayerRankings(long PlayerId)
        {
            this.PlayerId = PlayerId;
        }

        public long PlayerId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_ACTIVITY_PLAYER_RANKINGS; }
        }

        public override String TypeName
        {
            get { return "CG_GET_ACTIVITY_PLAYER_RANKINGS"; }
        }

        /// <summary>
        /// Any type code ends in an ArgumentException naming it.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        /// <summary>
        /// The whole body is one Int64, so a new property must be written here and read in ReadImpl
        /// at the same position.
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
        /// Returns false for null or for another message type before asking a new EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetActivityPlayerRankings o = obj as CgGetActivityPlayerRankings;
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
        /// Produces, for example, CgGetActivityPlayerRankings [PlayerId = 42].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetActivityPlayerRankings [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
