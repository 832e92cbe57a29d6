/*
 * Packs a player id, a FinishType byte, a CrystalCosted count and an UpgradingTroopType code into
 * the CG_FINISH_RESEACH network message. WriteImpl emits them through MessageUtil as Int64, Byte,
 * Int32 and Int32, in that order. ReadImpl consumes the same sequence, so reordering or retyping a
 * property needs matching edits in both methods.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class CgFinishReseach : AbstractNetMessage
    {
        public CgFinishReseach()
        {
        }

        /// <summary>
        /// Assigns the four values as given, with no range checks, so any byte or int is accepted.
        /// </summary>
        public CgFinishReseach(long PlayerId, byte FinishType, int CrystalCosted, int UpgradingTroopType)
        {
            this.PlayerId = PlayerId;
            this.FinishType = FinishType;
            this.CrystalCosted = CrystalCosted;
            this.UpgradingTroopType = UpgradingTroopType;
        }

        public long PlayerId { get; set; }
        public byte FinishType { get; set; }
        public int CrystalCosted { get; set; }
        public int UpgradingTroopType { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_FINISH_RESEACH; }
        }

        public override String TypeName
        {
            get { return "CG_FINISH_RESEACH"; }
        }

        /// <summary>
        /// Rejects every type code with an ArgumentException naming that code.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            // FinishType takes a single byte on the wire, so only values 0 to 255 fit; ReadByte
            // restores the value unchanged.
            MessageUtil.WriteByte(buffer, FinishType);
            MessageUtil.WriteInt32(buffer, CrystalCosted);
            MessageUtil.WriteInt32(buffer, UpgradingTroopType);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            FinishType = MessageUtil.ReadByte(buffer);
            CrystalCosted = MessageUtil.ReadInt32(buffer);
            UpgradingTroopType = MessageUtil.ReadInt32(buffer);
        }


        /// <summary>
        /// Null or non-CgFinishReseach arguments give false; other arguments defer to a new
        /// EqualsBuilder.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgFinishReseach o = obj as CgFinishReseach;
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
        /// Lists the four properties in declaration order, for example CgFinishReseach [PlayerId =
        /// 1, FinishType = 0, CrystalCosted = 20, UpgradingTroopType = 4].
        /// </summary>
        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgFinishReseach [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("FinishType = ");
            buf.Append(FinishType);
            buf.Append(", ");
            buf.Append("CrystalCosted = ");
            buf.Append(CrystalCosted);
            buf.Append(", ");
            buf.Append("UpgradingTroopType = ");
            buf.Append(UpgradingTroopType);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
