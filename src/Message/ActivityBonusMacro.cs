/*
 * Describes a timed activity bonus, message type 141, that embeds a nested BonusLocal object with
 * two integer fields. ActivityBonusMacro writes its id and two strings, hands the bonus to the
 * inherited WriteLocal, and ends with an integer. ReadImpl mirrors that order and casts whatever
 * ReadLocal returns back to BonusLocal. NewLocal maps type code 1 to a new BonusLocal, and
 * BonusLocal reports 1 as its MacroType, so the nested object's code and the factory agree.
 * Equality compares the bonus by its two fields rather than by reference.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class ActivityBonusMacro : AbstractMacro
    {
        public ActivityBonusMacro() { }
        public ActivityBonusMacro(int Id, string Title, string Description, BonusLocal Bonus, int OverTime) {
            this.Id=Id;
            this.Title=Title;
            this.Description=Description;
            this.Bonus=Bonus;
            this.OverTime=OverTime;
        }
        private int _Id; public int Id { get {return _Id;} set { this._Id=value;} }
        private string _Title; public string Title { get {return _Title;} set { this._Title=value;} }
        private string _Description; public string Description { get {return _Description;} set { this._Description=value;} }
        private BonusLocal _Bonus; public BonusLocal Bonus { get {return _Bonus;} set { this._Bonus=value;} }
        private int _OverTime; public int OverTime { get {return _OverTime;} set { this._OverTime=value;} }
        override public short MacroType {get {return 141;}}
        /// <summary>
        /// Factory for nested locals: code 1 yields an empty BonusLocal, matching
        /// BonusLocal.MacroType; any other code throws ArgumentException.
        /// </summary>
        override protected AbstractMacro NewLocal(short type) {switch(type) {
                case (short)1: { return new BonusLocal(); }
            }
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt32(buffer, Id);
            MessageUtil.WriteString(buffer, Title);
            MessageUtil.WriteString(buffer, Description);
            // The bonus goes through the inherited WriteLocal instead of MessageUtil, because it
            // is itself a macro with its own fields and type code.
            WriteLocal(buffer, Bonus);
            MessageUtil.WriteInt32(buffer, OverTime);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            Id = MessageUtil.ReadInt32(buffer);
            Title = MessageUtil.ReadString(buffer);
            Description = MessageUtil.ReadString(buffer);
            // The cast throws InvalidCastException if ReadLocal returns an object of any other
            // macro type.
            Bonus = (BonusLocal)ReadLocal(buffer);
            OverTime = MessageUtil.ReadInt32(buffer);
        }   
        public override bool Equals(object obj) {
            ActivityBonusMacro tmp = obj as ActivityBonusMacro;
            if (tmp==null) return false;
            // Strings use ==, which compares contents; the bonus counts as equal when both are
            // null, or when both exist and their Crystal and Title match.
            bool isEquals = Id == tmp.Id && Title == tmp.Title && Description == tmp.Description && OverTime == tmp.OverTime
                && (Bonus == null ? tmp.Bonus == null : tmp.Bonus != null && Bonus.Crystal == tmp.Bonus.Crystal && Bonus.Title == tmp.Bonus.Title);
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("ActivityBonusMacro [");
              s.Append("Id = ");
              s.Append(Id);
              s.Append(", ");
              s.Append("Title = ");
              s.Append(Title);
              s.Append(", ");
              s.Append("Description = ");
              s.Append(Description);
              s.Append(", ");
              s.Append("Bonus = ");
              // Appending the bonus calls BonusLocal.ToString, so its values appear in brackets
              // inside this line; a null bonus appends nothing.
              s.Append(Bonus);
              s.Append(", ");
              s.Append("OverTime = ");
              s.Append(OverTime);
          s.Append("]");
          return s.ToString();
        }
    /// <summary>
    /// Nested two-integer bonus payload; it is itself a macro, so it has its own type code and its
    /// own read and write methods.
    /// </summary>
    public class BonusLocal : AbstractMacro
    {
        public BonusLocal() { }
        public BonusLocal(int Crystal, int Title) {
            this.Crystal=Crystal;
            this.Title=Title;
        }
        private int _Crystal; public int Crystal { get {return _Crystal;} set { this._Crystal=value;} }
        /// <summary>
        /// Unlike the outer class's Title string, this Title is an int.
        /// </summary>
        private int _Title; public int Title { get {return _Title;} set { this._Title=value;} }
        override public short MacroType { get {return 1;} }
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        /// <summary>
        /// Writes Crystal then Title; ReadImpl reads them in the same order.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt32(buffer, Crystal);
            MessageUtil.WriteInt32(buffer, Title);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            Crystal = MessageUtil.ReadInt32(buffer);
            Title = MessageUtil.ReadInt32(buffer);
        }   
        public override bool Equals(object obj) {
            BonusLocal tmp = obj as BonusLocal;
            if (tmp==null) return false;
            bool isEquals = Crystal == tmp.Crystal && Title == tmp.Title;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("BonusLocal [");
              s.Append("Crystal = ");
              s.Append(Crystal);
              s.Append(", ");
              s.Append("Title = ");
              s.Append(Title);
          s.Append("]");
          return s.ToString();
        }

     }
    }
}
