/*
 * Defines the CG_GET_INVITED_PLAYER_LIST message, which holds only a 64-bit PlayerId. WriteImpl
 * and ReadImpl exchange that one Int64 with a RudpBuffer through MessageUtil. Type and TypeName
 * bind the object to its MessageType entry.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetInvitedPlayerList : AbstractNetMessage
    {
        public CgGetInvitedPlayerList()
        {
        }

        public CgGetInvitedPlayerList(long PlayerId)
        {
            this.PlayerId = PlayerId;
        }

        public long PlayerId { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_INVITED_PLAYER_LIST; }
        }

        public override String TypeName
        {
            get { return "CG_GET_INVITED_PLAYER_LIST"; }
        }

        /// <summary>
        /// Throws ArgumentException for every type code.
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
        /// Must read exactly what WriteImpl writes: one Int64.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
        }


        /// <summary>
        /// Null or another type gives false; other arguments go to a new EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetInvitedPlayerList o = obj as CgGetInvitedPlayerList;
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
        /// Output looks like CgGetInvitedPlayerList [PlayerId = 42].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetInvitedPlayerList [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
