/*
 * Carries an activity notice, message type 140: integer ids and times, a status byte, two title
 * strings, a button type, flags and a raw byte payload. WriteImpl and ReadImpl walk the fields in
 * one fixed order. The byte array is framed by a leading count, with -1 standing for null, so a
 * reader can tell a missing array from an empty one. Equals compares all eleven fields, using
 * string.Equals for the titles and EqualsBuilder.ArrayEquals for the payload.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class ActivityNoticeMacro : AbstractMacro
    {
        public ActivityNoticeMacro() { }
        /// <summary>
        /// Parameters follow the wire order; Content is stored by reference, so later changes to
        /// the caller's array show up in this message.
        /// </summary>
        public ActivityNoticeMacro(int Id, int OrderWeight, int ActivityStartTime, int ActivityOverTime, byte Status, string ShortTitle, string LongTitle, int JumpButtonType, bool Hot, byte[] Content, bool Read) {
            this.Id=Id;
            this.OrderWeight=OrderWeight;
            this.ActivityStartTime=ActivityStartTime;
            this.ActivityOverTime=ActivityOverTime;
            this.Status=Status;
            this.ShortTitle=ShortTitle;
            this.LongTitle=LongTitle;
            this.JumpButtonType=JumpButtonType;
            this.Hot=Hot;
            this.Content=Content;
            this.Read=Read;
        }
        private int _Id; public int Id { get {return _Id;} set { this._Id=value;} }
        private int _OrderWeight; public int OrderWeight { get {return _OrderWeight;} set { this._OrderWeight=value;} }
        private int _ActivityStartTime; public int ActivityStartTime { get {return _ActivityStartTime;} set { this._ActivityStartTime=value;} }
        private int _ActivityOverTime; public int ActivityOverTime { get {return _ActivityOverTime;} set { this._ActivityOverTime=value;} }
        private byte _Status; public byte Status { get {return _Status;} set { this._Status=value;} }
        private string _ShortTitle; public string ShortTitle { get {return _ShortTitle;} set { this._ShortTitle=value;} }
        private string _LongTitle; public string LongTitle { get {return _LongTitle;} set { this._LongTitle=value;} }
        private int _JumpButtonType; public int JumpButtonType { get {return _JumpButtonType;} set { this._JumpButtonType=value;} }
        private bool _Hot; public bool Hot { get {return _Hot;} set { this._Hot=value;} }
        private byte[] _Content; public byte[] Content { get {return _Content;} set { this._Content=value;} }
        private bool _Read; public bool Read { get {return _Read;} set { this._Read=value;} }
        override public short MacroType {get {return 140;}}
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt32(buffer, Id);
            MessageUtil.WriteInt32(buffer, OrderWeight);
            MessageUtil.WriteInt32(buffer, ActivityStartTime);
            MessageUtil.WriteInt32(buffer, ActivityOverTime);
            MessageUtil.WriteByte(buffer, Status);
            MessageUtil.WriteString(buffer, ShortTitle);
            MessageUtil.WriteString(buffer, LongTitle);
            MessageUtil.WriteInt32(buffer, JumpButtonType);
            MessageUtil.WriteBool(buffer, Hot);
            // A null payload writes only the count -1 and no bytes; an empty array writes 0;
            // otherwise the length is followed by each byte, so {7, 9} writes 2, 7, 9.
            if (Content == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, Content.Length);
                foreach (byte v in Content) {
                    MessageUtil.WriteByte(buffer, v);
                }
            }
            // Read follows the payload, so a reader must consume exactly the counted bytes before
            // it reaches this flag.
            MessageUtil.WriteBool(buffer, Read);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            Id = MessageUtil.ReadInt32(buffer);
            OrderWeight = MessageUtil.ReadInt32(buffer);
            ActivityStartTime = MessageUtil.ReadInt32(buffer);
            ActivityOverTime = MessageUtil.ReadInt32(buffer);
            Status = MessageUtil.ReadByte(buffer);
            ShortTitle = MessageUtil.ReadString(buffer);
            LongTitle = MessageUtil.ReadString(buffer);
            JumpButtonType = MessageUtil.ReadInt32(buffer);
            Hot = MessageUtil.ReadBool(buffer);
            // This is the count written before the payload: -1 for null, otherwise the number of
            // bytes that follow.
            int ContentSize = MessageUtil.ReadInt32(buffer);
            // A negative count skips allocation and leaves Content as it was, which is null on a
            // freshly constructed instance; an instance that is reused with a non-null Content
            // keeps its old array.
            if (ContentSize >= 0) {
                Content = new byte[ContentSize];
                // Reads one byte per element, so the buffer position ends just past the payload
                // before Read is decoded.
                for (int i1=0; i1<ContentSize; ++i1) {
                    Content[i1] = MessageUtil.ReadByte(buffer);
                }
            }
            Read = MessageUtil.ReadBool(buffer);
        }   
        public override bool Equals(object obj) {
            ActivityNoticeMacro tmp = obj as ActivityNoticeMacro;
            if (tmp==null) return false;
            bool isEquals = new EqualsBuilder().IsEquals
                && Id == tmp.Id
                && OrderWeight == tmp.OrderWeight
                && ActivityStartTime == tmp.ActivityStartTime
                && ActivityOverTime == tmp.ActivityOverTime
                && Status == tmp.Status
                && string.Equals(ShortTitle, tmp.ShortTitle)
                && string.Equals(LongTitle, tmp.LongTitle)
                && JumpButtonType == tmp.JumpButtonType
                && Hot == tmp.Hot
                && EqualsBuilder.ArrayEquals(Content, tmp.Content)
                && Read == tmp.Read;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("ActivityNoticeMacro [");
              s.Append("Id = ");
              s.Append(Id);
              s.Append(", ");
              s.Append("OrderWeight = ");
              s.Append(OrderWeight);
              s.Append(", ");
              s.Append("ActivityStartTime = ");
              s.Append(ActivityStartTime);
              s.Append(", ");
              s.Append("ActivityOverTime = ");
              s.Append(ActivityOverTime);
              s.Append(", ");
              s.Append("Status = ");
              s.Append(Status);
              s.Append(", ");
              s.Append("ShortTitle = ");
              s.Append(ShortTitle);
              s.Append(", ");
              s.Append("LongTitle = ");
              s.Append(LongTitle);
              s.Append(", ");
              s.Append("JumpButtonType = ");
              s.Append(JumpButtonType);
              s.Append(", ");
              s.Append("Hot = ");
              s.Append(Hot);
              s.Append(", ");
              s.Append("Content = ");
              s.Append(Content);
              s.Append(", ");
              s.Append("Read = ");
              s.Append(Read);
          s.Append("]");
          return s.ToString();
        }

     }
}
