/*
 * Carries eight integer achievement counters as one message body with type code 126. WriteImpl and
 * ReadImpl move the counters through a RudpBuffer in one fixed order, with no field tags, so the
 * two methods must list them identically or a reader will assign values to the wrong counters.
 * Equals and GetHashCode both use all eight counters, so two instances that compare equal also
 * hash alike. ToString prints every counter for logs.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class AchievementDataMacro : AbstractMacro
    {
        public AchievementDataMacro() { }
        /// <summary>
        /// Assigns each argument to the property of the same name; the parameter list follows the
        /// wire order used by WriteImpl.
        /// </summary>
        public AchievementDataMacro(int MpBattleWin, int CleanObstacles, int LootTotalGold, int LootTotalEnergy, int BringDownBase, int MpDefendSucess, int DonateCount, int WinFame) {
            this.MpBattleWin=MpBattleWin;
            this.CleanObstacles=CleanObstacles;
            this.LootTotalGold=LootTotalGold;
            this.LootTotalEnergy=LootTotalEnergy;
            this.BringDownBase=BringDownBase;
            this.MpDefendSucess=MpDefendSucess;
            this.DonateCount=DonateCount;
            this.WinFame=WinFame;
        }
        private int _MpBattleWin; public int MpBattleWin { get {return _MpBattleWin;} set { this._MpBattleWin=value;} }
        private int _CleanObstacles; public int CleanObstacles { get {return _CleanObstacles;} set { this._CleanObstacles=value;} }
        private int _LootTotalGold; public int LootTotalGold { get {return _LootTotalGold;} set { this._LootTotalGold=value;} }
        private int _LootTotalEnergy; public int LootTotalEnergy { get {return _LootTotalEnergy;} set { this._LootTotalEnergy=value;} }
        private int _BringDownBase; public int BringDownBase { get {return _BringDownBase;} set { this._BringDownBase=value;} }
        private int _MpDefendSucess; public int MpDefendSucess { get {return _MpDefendSucess;} set { this._MpDefendSucess=value;} }
        private int _DonateCount; public int DonateCount { get {return _DonateCount;} set { this._DonateCount=value;} }
        private int _WinFame; public int WinFame { get {return _WinFame;} set { this._WinFame=value;} }
        /// <summary>
        /// Fixed code identifying this macro type; it differs from the codes of the other macros in
        /// these files.
        /// </summary>
        override public short MacroType {get {return 126;}}
        /// <summary>
        /// This message has no nested local types, so every type code passed in ends in an
        /// ArgumentException that names that code.
        /// </summary>
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        /// <summary>
        /// Writes the counters in declaration order; this order is the wire format, since nothing
        /// in the output marks which value is which.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt32(buffer, MpBattleWin);
            MessageUtil.WriteInt32(buffer, CleanObstacles);
            MessageUtil.WriteInt32(buffer, LootTotalGold);
            MessageUtil.WriteInt32(buffer, LootTotalEnergy);
            MessageUtil.WriteInt32(buffer, BringDownBase);
            MessageUtil.WriteInt32(buffer, MpDefendSucess);
            MessageUtil.WriteInt32(buffer, DonateCount);
            MessageUtil.WriteInt32(buffer, WinFame);
        }
        /// <summary>
        /// Reads the counters back in exactly the order WriteImpl wrote them; each read consumes
        /// the next value from the buffer, so reordering either method shifts every later counter.
        /// </summary>
        override public void ReadImpl(RudpBuffer buffer) { 
            MpBattleWin = MessageUtil.ReadInt32(buffer);
            CleanObstacles = MessageUtil.ReadInt32(buffer);
            LootTotalGold = MessageUtil.ReadInt32(buffer);
            LootTotalEnergy = MessageUtil.ReadInt32(buffer);
            BringDownBase = MessageUtil.ReadInt32(buffer);
            MpDefendSucess = MessageUtil.ReadInt32(buffer);
            DonateCount = MessageUtil.ReadInt32(buffer);
            WinFame = MessageUtil.ReadInt32(buffer);
        }   
        /// <summary>
        /// Returns false for null or for an object of another class, since the as cast yields null
        /// for both; otherwise every counter must match.
        /// </summary>
        public override bool Equals(object obj) {
            AchievementDataMacro tmp = obj as AchievementDataMacro;
            if (tmp==null) return false;
            bool isEquals = MpBattleWin == tmp.MpBattleWin && CleanObstacles == tmp.CleanObstacles
                && LootTotalGold == tmp.LootTotalGold && LootTotalEnergy == tmp.LootTotalEnergy
                && BringDownBase == tmp.BringDownBase && MpDefendSucess == tmp.MpDefendSucess
                && DonateCount == tmp.DonateCount && WinFame == tmp.WinFame;
            return isEquals;
        }
        public override int GetHashCode() {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing in a
            // checked build.
            unchecked {
                int h = 17;
                // Each step multiplies the running value by 31 and adds the next counter, so order
                // matters: with MpBattleWin 2 and CleanObstacles 3, h goes from 17 to 529 to 16402
                // before the remaining counters fold in.
                h = h * 31 + MpBattleWin;
                h = h * 31 + CleanObstacles;
                h = h * 31 + LootTotalGold;
                h = h * 31 + LootTotalEnergy;
                h = h * 31 + BringDownBase;
                h = h * 31 + MpDefendSucess;
                h = h * 31 + DonateCount;
                h = h * 31 + WinFame;
                return h;
            }
        }
        /// <summary>
        /// Builds one line of name = value pairs in field order, for example AchievementDataMacro
        /// [MpBattleWin = 2, CleanObstacles = 3, ...].
        /// </summary>
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("AchievementDataMacro [");
              s.Append("MpBattleWin = ");
              s.Append(MpBattleWin);
              s.Append(", ");
              s.Append("CleanObstacles = ");
              s.Append(CleanObstacles);
              s.Append(", ");
              s.Append("LootTotalGold = ");
              s.Append(LootTotalGold);
              s.Append(", ");
              s.Append("LootTotalEnergy = ");
              s.Append(LootTotalEnergy);
              s.Append(", ");
              s.Append("BringDownBase = ");
              s.Append(BringDownBase);
              s.Append(", ");
              s.Append("MpDefendSucess = ");
              s.Append(MpDefendSucess);
              s.Append(", ");
              s.Append("DonateCount = ");
              s.Append(DonateCount);
              s.Append(", ");
              s.Append("WinFame = ");
              s.Append(WinFame);
          s.Append("]");
          return s.ToString();
        }

     }
}
