/*
 * Carries one troop entry, message type 132: a type byte, a count and a level byte, serialised
 * through MessageUtil in that order and read back in the same order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class AllianceTroopMacro : AbstractMacro
    {
        public AllianceTroopMacro() { }
        /// <summary>
        /// Type and Level are bytes, so callers can only pass values from 0 to 255.
        /// </summary>
        public AllianceTroopMacro(byte Type, int Num, byte Level) {
            this.Type=Type;
            this.Num=Num;
            this.Level=Level;
        }
        private byte _Type; public byte Type { get {return _Type;} set { this._Type=value;} }
        private int _Num; public int Num { get {return _Num;} set { this._Num=value;} }
        private byte _Level; public byte Level { get {return _Level;} set { this._Level=value;} }
        override public short MacroType {get {return 132;}}
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        override public void WriteImpl(RudpBuffer buffer)  {
            // The widths are byte, int, byte; ReadImpl reads the same widths in the same order, so
            // changing one field's type here must be matched there.
            MessageUtil.WriteByte(buffer, Type);
            MessageUtil.WriteInt32(buffer, Num);
            MessageUtil.WriteByte(buffer, Level);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            Type = MessageUtil.ReadByte(buffer);
            Num = MessageUtil.ReadInt32(buffer);
            Level = MessageUtil.ReadByte(buffer);
        }   
        public override bool Equals(object obj) {
            AllianceTroopMacro tmp = obj as AllianceTroopMacro;
            if (tmp==null) return false;
            // Null or another type returns false; otherwise all three fields must match.
            bool isEquals = new EqualsBuilder().IsEquals && Type == tmp.Type && Num == tmp.Num && Level == tmp.Level;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("AllianceTroopMacro [");
              s.Append("Type = ");
              s.Append(Type);
              s.Append(", ");
              s.Append("Num = ");
              s.Append(Num);
              s.Append(", ");
              s.Append("Level = ");
              s.Append(Level);
          s.Append("]");
          return s.ToString();
        }

     }
}
