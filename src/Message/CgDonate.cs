/*
 * Carries a donation from one player to another as a network message: two 64-bit ids and a map
 * named TroopTypeList. WriteImpl puts the ids and then the map onto a RudpBuffer through
 * MessageUtil. ReadImpl takes them off in the same order and widths, so the two methods must
 * change together. A null map travels as a count of -1.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Rudp;

namespace Message
{
    public class CgDonate : AbstractNetMessage
    {
        public CgDonate()
        {
        }

        /// <summary>
        /// Stores the caller's dictionary reference, not a copy, so entries the caller changes
        /// later are the ones that get written.
        /// </summary>
        public CgDonate(long PlayerId, long TargetPlayerId, Dictionary<int, int> TroopTypeList)
        {
            this.PlayerId = PlayerId;
            this.TargetPlayerId = TargetPlayerId;
            this.TroopTypeList = TroopTypeList;
        }

        public long PlayerId { get; set; }
        public long TargetPlayerId { get; set; }
        public Dictionary<int, int> TroopTypeList { get; set; }

        public override short Type
        {
            get { return (short)MessageType.CG_DONATE; }
        }

        public override String TypeName
        {
            get { return "CG_DONATE"; }
        }

        /// <summary>
        /// Rejects every type code with an ArgumentException that names the code.
        /// </summary>
        protected override AbstractMacro NewLocal(short type)
        {
            throw new System.ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteInt64(buffer, TargetPlayerId);
            // A count of -1 marks a null map, so ReadImpl can tell null apart from an empty map,
            // which is sent as 0.
            if (TroopTypeList == null)
            {
                MessageUtil.WriteInt16(buffer, -1);
            }
            else
            {
                // The count goes out as a 16-bit value, to match the ReadInt16 in ReadImpl. Each
                // entry follows as key then value in enumeration order, so entries 3→10 and 5→2
                // are written as 2, 3, 10, 5, 2.
                MessageUtil.WriteInt16(buffer, (short)TroopTypeList.Count);
                foreach (KeyValuePair<int, int> pair in TroopTypeList)
                {
                    MessageUtil.WriteInt32(buffer, pair.Key);
                    MessageUtil.WriteInt32(buffer, pair.Value);
                }
            }
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            PlayerId = MessageUtil.ReadInt64(buffer);
            TargetPlayerId = MessageUtil.ReadInt64(buffer);
            short TroopTypeList_length = MessageUtil.ReadInt16(buffer);
            // A negative count leaves TroopTypeList as it was, which is null on an instance built
            // with the parameterless constructor; a count of 0 yields an empty map.
            if (TroopTypeList_length >= 0)
            {
                TroopTypeList = new Dictionary<int, int>();
                for (int TroopTypeList_i = 0; TroopTypeList_i < TroopTypeList_length; TroopTypeList_i++)
                {
                    // C# evaluates the indexer argument before the right-hand side, so the key is
                    // read before the value, matching the write order. A repeated key overwrites
                    // the earlier entry instead of throwing.
                    TroopTypeList[MessageUtil.ReadInt32(buffer)] = MessageUtil.ReadInt32(buffer);
                }
            }
        }


        /// <summary>
        /// A null argument, or one of another type, returns false before the builder is created.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CgDonate o = obj as CgDonate;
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

            buf.Append("CgDonate [");
            buf.Append("PlayerId = ");
            buf.Append(PlayerId);
            buf.Append(", ");
            buf.Append("TargetPlayerId = ");
            buf.Append(TargetPlayerId);
            buf.Append(", ");
            buf.Append("TroopTypeList = ");
            // Append(object) uses the dictionary's own ToString, which does not list the entries.
            buf.Append(TroopTypeList);

            buf.Append("]");
            return buf.ToString();
        }
    }
}
