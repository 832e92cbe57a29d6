/*
 * Carries one row of a player ranking table, message type 142. The fields are a 64-bit player id,
 * current and previous ranks, a name, a level, a value held as a string, an alliance name, an icon
 * byte and a title id. WriteImpl sends these through MessageUtil in declaration order with no
 * field markers, and ReadImpl reads them back in the same order, so the two lists must change
 * together. Equals compares every field, using string.Equals for the three strings, and ToString
 * lists them all in the same order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class ActivityPlayerRankingsMacro : AbstractMacro
    {
        public ActivityPlayerRankingsMacro() { }
        /// <summary>
        /// Arguments follow wire order; Value is a string, so it is written, compared and printed
        /// as text rather than as a number.
        /// </summary>
        public ActivityPlayerRankingsMacro(long PlayerId, int Ranking, int LastRanking, string Name, int Level, string Value, string AllianceName, byte IconType, int CurrentTitle) {
            this.PlayerId=PlayerId;
            this.Ranking=Ranking;
            this.LastRanking=LastRanking;
            this.Name=Name;
            this.Level=Level;
            this.Value=Value;
            this.AllianceName=AllianceName;
            this.IconType=IconType;
            this.CurrentTitle=CurrentTitle;
        }
        private long _PlayerId; public long PlayerId { get {return _PlayerId;} set { this._PlayerId=value;} }
        private int _Ranking; public int Ranking { get {return _Ranking;} set { this._Ranking=value;} }
        private int _LastRanking; public int LastRanking { get {return _LastRanking;} set { this._LastRanking=value;} }
        private string _Name; public string Name { get {return _Name;} set { this._Name=value;} }
        private int _Level; public int Level { get {return _Level;} set { this._Level=value;} }
        private string _Value; public string Value { get {return _Value;} set { this._Value=value;} }
        private string _AllianceName; public string AllianceName { get {return _AllianceName;} set { this._AllianceName=value;} }
        private byte _IconType; public byte IconType { get {return _IconType;} set { this._IconType=value;} }
        private int _CurrentTitle; public int CurrentTitle { get {return _CurrentTitle;} set { this._CurrentTitle=value;} }
        override public short MacroType {get {return 142;}}
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        override public void WriteImpl(RudpBuffer buffer)  {
            // PlayerId is written with WriteInt64 and must be read with ReadInt64; a 32-bit read
            // would misalign every later field.
            MessageUtil.WriteInt64(buffer, PlayerId);
            MessageUtil.WriteInt32(buffer, Ranking);
            MessageUtil.WriteInt32(buffer, LastRanking);
            MessageUtil.WriteString(buffer, Name);
            MessageUtil.WriteInt32(buffer, Level);
            MessageUtil.WriteString(buffer, Value);
            MessageUtil.WriteString(buffer, AllianceName);
            MessageUtil.WriteByte(buffer, IconType);
            MessageUtil.WriteInt32(buffer, CurrentTitle);
        }
        /// <summary>
        /// Mirrors WriteImpl field for field, including the 64-bit read first and the single byte
        /// for IconType near the end.
        /// </summary>
        override public void ReadImpl(RudpBuffer buffer) { 
            PlayerId = MessageUtil.ReadInt64(buffer);
            Ranking = MessageUtil.ReadInt32(buffer);
            LastRanking = MessageUtil.ReadInt32(buffer);
            Name = MessageUtil.ReadString(buffer);
            Level = MessageUtil.ReadInt32(buffer);
            Value = MessageUtil.ReadString(buffer);
            AllianceName = MessageUtil.ReadString(buffer);
            IconType = MessageUtil.ReadByte(buffer);
            CurrentTitle = MessageUtil.ReadInt32(buffer);
        }   
        public override bool Equals(object obj) {
            ActivityPlayerRankingsMacro tmp = obj as ActivityPlayerRankingsMacro;
            if (tmp==null) return false;
            // The three strings compare with string.Equals, so two nulls match; all numeric fields
            // compare by value.
            bool isEquals = new EqualsBuilder().IsEquals
                && PlayerId == tmp.PlayerId
                && Ranking == tmp.Ranking
                && LastRanking == tmp.LastRanking
                && string.Equals(Name, tmp.Name)
                && Level == tmp.Level
                && string.Equals(Value, tmp.Value)
                && string.Equals(AllianceName, tmp.AllianceName)
                && IconType == tmp.IconType
                && CurrentTitle == tmp.CurrentTitle;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        /// <summary>
        /// String fields that are null append nothing, so a missing name prints as Name = followed
        /// directly by the comma.
        /// </summary>
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("ActivityPlayerRankingsMacro [");
              s.Append("PlayerId = ");
              s.Append(PlayerId);
              s.Append(", ");
              s.Append("Ranking = ");
              s.Append(Ranking);
              s.Append(", ");
              s.Append("LastRanking = ");
              s.Append(LastRanking);
              s.Append(", ");
              s.Append("Name = ");
              s.Append(Name);
              s.Append(", ");
              s.Append("Level = ");
              s.Append(Level);
              s.Append(", ");
              s.Append("Value = ");
              s.Append(Value);
              s.Append(", ");
              s.Append("AllianceName = ");
              s.Append(AllianceName);
              s.Append(", ");
              s.Append("IconType = ");
              s.Append(IconType);
              s.Append(", ");
              s.Append("CurrentTitle = ");
              s.Append(CurrentTitle);
          s.Append("]");
          return s.ToString();
        }

     }
}
