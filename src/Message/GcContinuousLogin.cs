/*
 * Decodes the continuous-login state: two plain fields followed by a counted list of DayBonusLocal
 * records. Each record is preceded by its local code, so a null entry can be sent as -1. ReadImpl
 * mirrors WriteImpl field by field and calls NewLocal to build each record before reading its
 * body.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
/// <summary>
/// The continuous-login state sent after login: the day count, whether today's bonus is claimed,
/// and the crystal bonus of each day (days 1 to 7; day 7 pays for every later day too).
/// </summary>
public class GcContinuousLogin : AbstractNetMessage
{
    public GcContinuousLogin() { }

    public GcContinuousLogin(int CurrentDay, bool Claimed, DayBonusLocal[] BonusList)
    {
        this.CurrentDay = CurrentDay;
        this.Claimed = Claimed;
        this.BonusList = BonusList;
    }

    public int CurrentDay { get; set; }
    public bool Claimed { get; set; }
    public DayBonusLocal[] BonusList { get; set; }

    public override short Type
    {
        // 851 identifies this message when a received body is matched to its class.
        get { return 851; }
    }

    public override string TypeName
    {
        get { return "GC_CONTINUOUS_LOGIN"; }
    }

    /// <summary>
    /// Local code 1 is the DayBonusLocal of each BonusList entry.
    /// </summary>
    protected override AbstractMacro NewLocal(short type)
    {
        switch (type)
        {
            // Code 1 matches DayBonusLocal.MacroType, the value WriteImpl puts ahead of each
            // record.
            case (short)1: return new DayBonusLocal();
        }
        throw new System.ArgumentException("local " + type + "'s class does not exist");
    }

    /// <summary>
    /// Order: Int32 CurrentDay, bool Claimed, Int32 count (-1 null), then each day bonus as a local
    /// code and its body.
    /// </summary>
    public override void WriteImpl(RudpBuffer buffer)
    {
        MessageUtil.WriteInt32(buffer, CurrentDay);
        MessageUtil.WriteBool(buffer, Claimed);
        if (BonusList == null)
        {
            // A count of -1 marks a null list, which ReadImpl tells apart from an empty one (count
            // 0).
            MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
        }
        else
        {
            MessageUtil.WriteInt32(buffer, BonusList.Length);
            foreach (DayBonusLocal _element in BonusList)
            {
                // Example: the entries {day 1 bonus, null} write count 2, then code 1 and three
                // Int32 fields, then code -1 with no body.
                MessageUtil.WriteInt16(buffer, _element == null ? (short)-1 : _element.MacroType);
                if (_element != null)
                {
                    _element.WriteImpl(buffer);
                }
            }
        }
    }

    public override void ReadImpl(RudpBuffer buffer)
    {
        CurrentDay = MessageUtil.ReadInt32(buffer);
        Claimed = MessageUtil.ReadBool(buffer);
        int _BonusListLength = MessageUtil.ReadInt32(buffer);
        // A negative count leaves BonusList untouched, so on a freshly built object it stays null
        // rather than becoming an empty array.
        if (_BonusListLength >= 0)
        {
            BonusList = new DayBonusLocal[_BonusListLength];
            for (int _index = 0; _index < _BonusListLength; ++_index)
            {
                short local = MessageUtil.ReadInt16(buffer);
                if (local < 0)
                {
                    // A null entry has no body, so the slot stays null and reading goes on with
                    // the next entry's code.
                    continue;
                }
                // The cast holds because NewLocal builds only DayBonusLocal and throws for any
                // other code, which stops the read.
                BonusList[_index] = (DayBonusLocal)NewLocal(local);
                BonusList[_index].ReadImpl(buffer);
            }
        }
    }

    public override bool Equals(object obj)
    {
        GcContinuousLogin p = obj as GcContinuousLogin;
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
        builder.Append("GcContinuousLogin [");
        builder.Append("CurrentDay = ");
        builder.Append(CurrentDay);
        builder.Append(", ");
        builder.Append("Claimed = ");
        builder.Append(Claimed);
        builder.Append(", ");
        builder.Append("BonusList = ");
        builder.Append(BonusList);
        builder.Append("]");
        return builder.ToString();
    }

    /// <summary>
    /// The bonus of one login day: crystals for every player and for a VIP.
    /// </summary>
    public class DayBonusLocal : AbstractMacro
    {
        public DayBonusLocal() { }

        public DayBonusLocal(int Day, int CommonCrystal, int VipCrystal)
        {
            this.Day = Day;
            this.CommonCrystal = CommonCrystal;
            this.VipCrystal = VipCrystal;
        }

        public int Day { get; set; }
        public int CommonCrystal { get; set; }
        public int VipCrystal { get; set; }

        public override short MacroType
        {
            // 1 is the local code written ahead of each record and read back by
            // GcContinuousLogin.NewLocal; the two must stay equal.
            get { return 1; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            // A day bonus nests no macro of its own, so every code is refused.
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(RudpBuffer buffer)
        {
            // The body is three Int32 values in the order Day, CommonCrystal, VipCrystal, and
            // ReadImpl keeps the same order.
            MessageUtil.WriteInt32(buffer, Day);
            MessageUtil.WriteInt32(buffer, CommonCrystal);
            MessageUtil.WriteInt32(buffer, VipCrystal);
        }

        public override void ReadImpl(RudpBuffer buffer)
        {
            Day = MessageUtil.ReadInt32(buffer);
            CommonCrystal = MessageUtil.ReadInt32(buffer);
            VipCrystal = MessageUtil.ReadInt32(buffer);
        }

        public override bool Equals(object obj)
        {
            DayBonusLocal p = obj as DayBonusLocal;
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
            builder.Append("DayBonusLocal [");
            // Example: day 7 paying 50 and 100 prints "DayBonusLocal [Day = 7, CommonCrystal = 50,
            // VipCrystal = 100]".
            builder.Append("Day = ");
            builder.Append(Day);
            builder.Append(", ");
            builder.Append("CommonCrystal = ");
            builder.Append(CommonCrystal);
            builder.Append(", ");
            builder.Append("VipCrystal = ");
            builder.Append(VipCrystal);
            builder.Append("]");
            return builder.ToString();
        }
    }
}

}
