/*
 * Sends the CG_FINISH_TRAIN message: a player id, a FinishType byte, a CrystalCosted count and two
 * arrays of record macros. WriteImpl writes the scalars, then writes each array as an Int32 length
 * followed by its elements through MessageUtil.WriteMacro, with -1 standing for a null array.
 * ReadImpl walks the same layout, rebuilding each array through a List and casting each ReadMacro
 * result to the expected record type. The producing array is fully written or read before the
 * produced array starts, so the two blocks cannot be swapped on only one side.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Rudp;

namespace Message
{
    public class CgFinishTrain : AbstractNetMessage
    {
        public CgFinishTrain()
        {
        }

        /// <summary>
        /// Keeps the caller's array references rather than copies.
        /// </summary>
        public CgFinishTrain(long PlayerId, byte FinishType, int CrystalCosted, RecordTroopProducingMacro[] TroopProducingRecords, RecordTroopProducedMacro[] TroopProducedRecords)
        {
            this.PlayerId = PlayerId;
            this.FinishType = FinishType;
            this.CrystalCosted = CrystalCosted;
            this.TroopProducingRecords = TroopProducingRecords;
            this.TroopProducedRecords = TroopProducedRecords;
        }

        public long PlayerId { get; set; }
        public byte FinishType { get; set; }
        public int CrystalCosted { get; set; }
        public RecordTroopProducingMacro[] TroopProducingRecords { get; set; }
        public RecordTroopProducedMacro[] TroopProducedRecords { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_FINISH_TRAIN; }
        }

        public override String TypeName
        {
            get { return "CG_FINISH_TRAIN"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteByte(buffer, FinishType);
            MessageUtil.WriteInt32(buffer, CrystalCosted);
            // A null array is sent as length -1 so ReadImpl can tell it apart from an empty array,
            // which is sent as 0.
            if (TroopProducingRecords == null)
            {
                MessageUtil.WriteInt32(buffer, -1);
            }
            else
            {
                // Unlike the 16-bit count in CgDonate, these array lengths are full Int32 values,
                // and ReadImpl reads them back the same way.
                MessageUtil.WriteInt32(buffer, TroopProducingRecords.Length);
                foreach (RecordTroopProducingMacro TroopProducingRecords_value in TroopProducingRecords)
                {
                    // Each element goes through WriteMacro in array order, so ReadImpl receives
                    // the elements in that same order.
                    MessageUtil.WriteMacro(buffer, TroopProducingRecords_value);
                }
            }
            if (TroopProducedRecords == null)
            {
                MessageUtil.WriteInt32(buffer, -1);
            }
            else
            {
                MessageUtil.WriteInt32(buffer, TroopProducedRecords.Length);
                foreach (RecordTroopProducedMacro TroopProducedRecords_value in TroopProducedRecords)
                {
                    MessageUtil.WriteMacro(buffer, TroopProducedRecords_value);
                }
            }
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            FinishType = MessageUtil.ReadByte(buffer);
            CrystalCosted = MessageUtil.ReadInt32(buffer);
            // Any negative length skips the block and leaves the property as it was, which is null
            // on a fresh instance. A length of 2 makes the loop read two macros and turn them into
            // a two-element array.
            int TroopProducingRecords_length = MessageUtil.ReadInt32(buffer);
            if (TroopProducingRecords_length >= 0)
            {
                List<RecordTroopProducingMacro> TroopProducingRecords_list = new List<RecordTroopProducingMacro>();
                for (int TroopProducingRecords_i = 0; TroopProducingRecords_i < TroopProducingRecords_length; TroopProducingRecords_i++)
                {
                    // The cast throws InvalidCastException if ReadMacro returns an object of
                    // another type, which stops the read partway through the buffer.
                    TroopProducingRecords_list.Add((RecordTroopProducingMacro)MessageUtil.ReadMacro(buffer));
                }
                TroopProducingRecords = TroopProducingRecords_list.ToArray();
            }
            // This length is read only after the whole producing block is consumed, because it
            // sits right after the last producing record.
            int TroopProducedRecords_length = MessageUtil.ReadInt32(buffer);
            if (TroopProducedRecords_length >= 0)
            {
                List<RecordTroopProducedMacro> TroopProducedRecords_list = new List<RecordTroopProducedMacro>();
                for (int TroopProducedRecords_i = 0; TroopProducedRecords_i < TroopProducedRecords_length; TroopProducedRecords_i++)
                {
                    TroopProducedRecords_list.Add((RecordTroopProducedMacro)MessageUtil.ReadMacro(buffer));
                }
                TroopProducedRecords = TroopProducedRecords_list.ToArray();
            }
        }


        /// <summary>
        /// Null or non-CgFinishTrain arguments yield false; otherwise a new EqualsBuilder supplies
        /// the result.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgFinishTrain o = obj as CgFinishTrain;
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

        public override String ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("CgFinishTrain [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("FinishType = ");
            buf.Append(FinishType);
            buf.Append(", ");
            buf.Append("CrystalCosted = ");
            buf.Append(CrystalCosted);
            buf.Append(", ");
            buf.Append("TroopProducingRecords = ");
            // Appending an array prints its type name rather than its elements.
            buf.Append(TroopProducingRecords);
            buf.Append(", ");
            buf.Append("TroopProducedRecords = ");
            buf.Append(TroopProducedRecords);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
