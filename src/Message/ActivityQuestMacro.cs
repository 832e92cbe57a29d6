/*
 * Carries one activity quest instance, message type 138: two 64-bit ids, a claim flag, an opaque
 * byte payload, and start and end times. The payload is framed by a leading count, -1 for null,
 * and ReadImpl mirrors WriteImpl's order field by field. Equals compares the payload by content
 * through LINQ's SequenceEqual, which is why System.Linq is imported.
 */
using System;
using System.Text;
using System.Linq;
using Rudp;

namespace Message
{
    public class ActivityQuestMacro : AbstractMacro
    {
        public ActivityQuestMacro() { }
        public ActivityQuestMacro(long InstId, long QuestId, bool CanClaim, byte[] Data, int StartTime, int OverTime) {
            this.InstId=InstId;
            this.QuestId=QuestId;
            this.CanClaim=CanClaim;
            this.Data=Data;
            this.StartTime=StartTime;
            this.OverTime=OverTime;
        }
        private long _InstId; public long InstId { get {return _InstId;} set { this._InstId=value;} }
        private long _QuestId; public long QuestId { get {return _QuestId;} set { this._QuestId=value;} }
        private bool _CanClaim; public bool CanClaim { get {return _CanClaim;} set { this._CanClaim=value;} }
        private byte[] _Data; public byte[] Data { get {return _Data;} set { this._Data=value;} }
        private int _StartTime; public int StartTime { get {return _StartTime;} set { this._StartTime=value;} }
        private int _OverTime; public int OverTime { get {return _OverTime;} set { this._OverTime=value;} }
        override public short MacroType {get {return 138;}}
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        override public void WriteImpl(RudpBuffer buffer)  {
            MessageUtil.WriteInt64(buffer, InstId);
            MessageUtil.WriteInt64(buffer, QuestId);
            MessageUtil.WriteBool(buffer, CanClaim);
            // Null writes the count -1 with no bytes after it; a three-byte array writes 3 and
            // then its bytes, which keeps StartTime aligned for the reader.
            if (Data == null) {
                MessageUtil.WriteInt32(buffer, -1);
            } else {
                MessageUtil.WriteInt32(buffer, Data.Length);
                foreach (byte v in Data) {
                    MessageUtil.WriteByte(buffer, v);
                }
            }
            MessageUtil.WriteInt32(buffer, StartTime);
            MessageUtil.WriteInt32(buffer, OverTime);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            InstId = MessageUtil.ReadInt64(buffer);
            QuestId = MessageUtil.ReadInt64(buffer);
            CanClaim = MessageUtil.ReadBool(buffer);
            int DataSize = MessageUtil.ReadInt32(buffer);
            // A negative count allocates nothing and leaves Data unchanged, which is null on a new
            // instance; zero yields an empty array, so null and empty survive the round trip as
            // different values.
            if (DataSize >= 0) {
                Data = new byte[DataSize];
                for (int i1=0; i1<DataSize; ++i1) {
                    Data[i1] = MessageUtil.ReadByte(buffer);
                }
            }
            StartTime = MessageUtil.ReadInt32(buffer);
            OverTime = MessageUtil.ReadInt32(buffer);
        }   
        public override bool Equals(object obj) {
            ActivityQuestMacro tmp = obj as ActivityQuestMacro;
            if (tmp==null) return false;
            bool isEquals = new EqualsBuilder().IsEquals
                && InstId == tmp.InstId
                && QuestId == tmp.QuestId
                && CanClaim == tmp.CanClaim
                && (Data == tmp.Data || (Data != null && tmp.Data != null && Data.SequenceEqual(tmp.Data)))
                && StartTime == tmp.StartTime
                && OverTime == tmp.OverTime;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("ActivityQuestMacro [");
              s.Append("InstId = ");
              s.Append(InstId);
              s.Append(", ");
              s.Append("QuestId = ");
              s.Append(QuestId);
              s.Append(", ");
              s.Append("CanClaim = ");
              s.Append(CanClaim);
              s.Append(", ");
              s.Append("Data = ");
              s.Append(Data);
              s.Append(", ");
              s.Append("StartTime = ");
              s.Append(StartTime);
              s.Append(", ");
              s.Append("OverTime = ");
              s.Append(OverTime);
          s.Append("]");
          return s.ToString();
        }

     }
}
