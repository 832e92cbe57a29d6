/*
 * Builds the CG_GET_BATTLE_REPLAY message from a 64-bit PlayerId and a 32-bit Uid. WriteImpl sends
 * them in that order through MessageUtil, and ReadImpl reads them back in the same order, so the
 * two methods must change together.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgGetBattleReplay : AbstractNetMessage
    {
        public CgGetBattleReplay()
        {
        }

        public CgGetBattleReplay(long PlayerId, int Uid)
        {
            this.PlayerId = PlayerId;
            this.Uid = Uid;
        }

        public long PlayerId { get; set; }
        /// <summary>
        /// Uid is an Int32 on the wire, whereas CgGetPlayerDetails sends its Uid as an Int64.
        /// </summary>
        public int Uid { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_GET_BATTLE_REPLAY; }
        }

        public override String TypeName
        {
            get { return "CG_GET_BATTLE_REPLAY"; }
        }

        /// <summary>
        /// Every type code leads to an ArgumentException.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteInt32(buffer, Uid);
        }

        /// <summary>
        /// The read order must mirror WriteImpl; reading Uid before PlayerId would misread both
        /// fields.
        /// </summary>
        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            Uid = MessageUtil.ReadInt32(buffer);
        }


        /// <summary>
        /// Returns false for null or a different type; otherwise returns the result of a new
        /// EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgGetBattleReplay o = obj as CgGetBattleReplay;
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
        /// Gives, for example, CgGetBattleReplay [PlayerId = 42, Uid = 7].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgGetBattleReplay [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("Uid = ");
            buf.Append(Uid);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
