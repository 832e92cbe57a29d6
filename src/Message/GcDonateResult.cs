/*
 * Decodes the donate reply in three parts: a bool, an Int32-counted array of troop records each
 * written as a full macro with its type code, and an Int16-counted map of troop type to count as
 * Int32 pairs. Both counts use -1 for null, and ReadImpl reads the parts back in the order
 * WriteImpl writes them.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Rudp;

namespace Message
{
/// <summary>
/// Reply to CgDonate: the donor's troops left in its camps and the troops sent (type to count).
/// </summary>
public class GcDonateResult : AbstractNetMessage
{
    public GcDonateResult() { }

    public GcDonateResult(bool Result, RecordTroopProducedMacro[] TroopTypeList, Dictionary<int, int> TroopList)
    {
        this.Result = Result;
        this.TroopTypeList = TroopTypeList;
        this.TroopList = TroopList;
    }

    public bool Result { get; set; }
    public RecordTroopProducedMacro[] TroopTypeList { get; set; }
    public Dictionary<int, int> TroopList { get; set; }

    public override short Type
    {
        // 307 identifies this reply on reading.
        get { return 307; }
    }

    public override string TypeName
    {
        get { return "GC_DONATE_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
        // Records here are written with WriteMacro, which carries their own type code, so no local
        // code is used and NewLocal throws.
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteBool(buffer, Result);
        if (TroopTypeList == null)
        {
            MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, TroopTypeList.Length);
            foreach (RecordTroopProducedMacro _element in TroopTypeList)
            {
                // Each record describes its own type; ReadImpl casts what ReadMacro returns back
                // to RecordTroopProducedMacro.
                MessageUtil.WriteMacro(buffer, _element);
            }
        }
        if (TroopList == null)
        {
            MessageUtil.WriteInt16(buffer, -1);
        }
        else
        {
            // The count is written as an Int16, so the map must hold at most 32767 entries to be
            // written correctly.
            MessageUtil.WriteInt16(buffer, (short)TroopList.Count);
            // Pairs follow the dictionary's enumeration order. Example: {1: 5, 3: 2} writes count
            // 2, then 1, 5, 3, 2.
            foreach (KeyValuePair<int, int> pair in TroopList)
            {
                MessageUtil.WriteInt32(buffer, pair.Key);
                MessageUtil.WriteInt32(buffer, pair.Value);
            }
        }
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        Result = MessageUtil.ReadBool(buffer);
        int _TroopTypeListLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves TroopTypeList as it was, which is null on a new object.
        if (_TroopTypeListLength >= 0)
        {
            TroopTypeList = new RecordTroopProducedMacro[_TroopTypeListLength];
            for (int _index = 0; _index < _TroopTypeListLength; ++_index)
            {
                TroopTypeList[_index] = (RecordTroopProducedMacro)MessageUtil.ReadMacro(buffer);
            }
        }
        short _TroopListLength = MessageUtil.ReadInt16(buffer);
        // As with the array, -1 leaves TroopList unset rather than creating an empty map.
        if (_TroopListLength >= 0)
        {
            TroopList = new Dictionary<int, int>();
            for (int _index = 0; _index < _TroopListLength; ++_index)
            {
                int key = MessageUtil.ReadInt32(buffer);
                // A repeated key keeps the last value read, since the indexer overwrites instead
                // of throwing.
                TroopList[key] = MessageUtil.ReadInt32(buffer);
            }
        }
    }

    public override bool Equals(object obj)
    {
        GcDonateResult p = obj as GcDonateResult;
        if (p == null)
        {
            return false;
        }
        return new EqualsBuilder().IsEquals;
    }

    public override int GetHashCode()
    {
        return new HashCodeBuilder().HashCode;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("GcDonateResult [");
        builder.Append("Result = ");
        builder.Append(Result);
        builder.Append(", ");
        builder.Append("TroopTypeList = ");
        builder.Append(TroopTypeList);
        builder.Append(", ");
        builder.Append("TroopList = ");
        builder.Append(TroopList);
        builder.Append("]");
        return builder.ToString();
    }
}

}
