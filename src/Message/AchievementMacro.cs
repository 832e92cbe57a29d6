/*
 * Carries one achievement's state (an id, two flags and an integer count) as message type 127,
 * serialised field by field through MessageUtil in a fixed order that ReadImpl must mirror.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class AchievementMacro : AbstractMacro
    {
        public AchievementMacro() { }
        public AchievementMacro(int Uid, bool Unlocked, bool Claimed, int CompleteNum) {
            this.Uid=Uid;
            this.Unlocked=Unlocked;
            this.Claimed=Claimed;
            this.CompleteNum=CompleteNum;
        }
        private int _Uid; public int Uid { get {return _Uid;} set { this._Uid=value;} }
        private bool _Unlocked; public bool Unlocked { get {return _Unlocked;} set { this._Unlocked=value;} }
        private bool _Claimed; public bool Claimed { get {return _Claimed;} set { this._Claimed=value;} }
        private int _CompleteNum; public int CompleteNum { get {return _CompleteNum;} set { this._CompleteNum=value;} }
        override public short MacroType {get {return 127;}}
        /// <summary>
        /// This message has no nested locals, so any type code is rejected with an
        /// ArgumentException.
        /// </summary>
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        /// <summary>
        /// The two flags sit between the two integers on the wire; ReadImpl reads them in the same
        /// order, so moving one here requires the same move there.
        /// </summary>
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt32(buffer, Uid);
            MessageUtil.WriteBool(buffer, Unlocked);
            MessageUtil.WriteBool(buffer, Claimed);
            MessageUtil.WriteInt32(buffer, CompleteNum);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            Uid = MessageUtil.ReadInt32(buffer);
            Unlocked = MessageUtil.ReadBool(buffer);
            Claimed = MessageUtil.ReadBool(buffer);
            CompleteNum = MessageUtil.ReadInt32(buffer);
        }   
        /// <summary>
        /// Null or another type fails the as cast and gives false; otherwise all four properties
        /// must match.
        /// </summary>
        public override bool Equals(object obj) {
            AchievementMacro tmp = obj as AchievementMacro;
            if (tmp==null) return false;
            bool isEquals = Uid==tmp.Uid && Unlocked==tmp.Unlocked && Claimed==tmp.Claimed && CompleteNum==tmp.CompleteNum;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        /// <summary>
        /// bool values go through StringBuilder.Append, so the flags print as True or False.
        /// </summary>
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("AchievementMacro [");
              s.Append("Uid = ");
              s.Append(Uid);
              s.Append(", ");
              s.Append("Unlocked = ");
              s.Append(Unlocked);
              s.Append(", ");
              s.Append("Claimed = ");
              s.Append(Claimed);
              s.Append(", ");
              s.Append("CompleteNum = ");
              s.Append(CompleteNum);
          s.Append("]");
          return s.ToString();
        }

     }
}
