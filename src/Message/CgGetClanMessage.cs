/*
 * Builds the CG_GET_CLAN_MESSAGE message from a PlayerId and a LoaclNewestMessageTime, both
 * 64-bit. WriteImpl writes them in that order, and ReadImpl reads them back the same way through
 * MessageUtil.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetClanMessage : AbstractNetMessage
    {
        public CgGetClanMessage()
        {
        }

        public CgGetClanMessage(long PlayerId, long LoaclNewestMessageTime)
        {
            this.PlayerId = PlayerId;
            this.LoaclNewestMessageTime = LoaclNewestMessageTime;
        }

        public long PlayerId { get; set; }
        /// <summary>
        /// Read and written as a plain Int64; the code applies no time unit or conversion to it.
        /// </summary>
        public long LoaclNewestMessageTime { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_CLAN_MESSAGE; }
        }

        public override String TypeName
        {
            get { return "CG_GET_CLAN_MESSAGE"; }
        }

        /// <summary>
        /// Throws ArgumentException for any type code, naming the code in the message.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteInt64(buffer, LoaclNewestMessageTime);
        }

        /// <summary>
        /// Both fields are Int64, so swapping their order here would not fail but would silently
        /// exchange the values; keep the order matched to WriteImpl.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            LoaclNewestMessageTime = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// Null or non-CgGetClanMessage arguments give false; otherwise a new EqualsBuilder
        /// answers.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetClanMessage o = obj as CgGetClanMessage;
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
        /// Produces, for example, CgGetClanMessage [PlayerId = 42, LoaclNewestMessageTime = 1000].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetClanMessage [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("LoaclNewestMessageTime = ");
            buf.Append(LoaclNewestMessageTime);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
