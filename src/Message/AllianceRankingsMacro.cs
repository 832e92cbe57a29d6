/*
 * Carries one row of an alliance ranking table, message type 129: a 64-bit alliance id, current
 * and previous ranks, the alliance name, an icon byte, fame and member count. WriteImpl and
 * ReadImpl move these seven fields in declaration order without field markers, so the two methods
 * must list them identically. ToString prints all seven fields in that same order.
 */
using System;
using System.Text;
using Rudp;

namespace Message
{
    public class AllianceRankingsMacro : AbstractMacro
    {
        public AllianceRankingsMacro() { }
        /// <summary>
        /// Parameters follow wire order, and each assigns the property of the same name.
        /// </summary>
        public AllianceRankingsMacro(long AllianceId, int Ranking, int LastRanking, string AllianceName, byte IconType, int Fame, int PlayerCount) {
            this.AllianceId=AllianceId;
            this.Ranking=Ranking;
            this.LastRanking=LastRanking;
            this.AllianceName=AllianceName;
            this.IconType=IconType;
            this.Fame=Fame;
            this.PlayerCount=PlayerCount;
        }
        private long _AllianceId; public long AllianceId { get {return _AllianceId;} set { this._AllianceId=value;} }
        private int _Ranking; public int Ranking { get {return _Ranking;} set { this._Ranking=value;} }
        private int _LastRanking; public int LastRanking { get {return _LastRanking;} set { this._LastRanking=value;} }
        private string _AllianceName; public string AllianceName { get {return _AllianceName;} set { this._AllianceName=value;} }
        private byte _IconType; public byte IconType { get {return _IconType;} set { this._IconType=value;} }
        private int _Fame; public int Fame { get {return _Fame;} set { this._Fame=value;} }
        private int _PlayerCount; public int PlayerCount { get {return _PlayerCount;} set { this._PlayerCount=value;} }
        override public short MacroType {get {return 129;}}
        override protected AbstractMacro NewLocal(short type) {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }
        override public void WriteImpl(RudpBuffer buffer)  {
            // The id is 64-bit and must be read back with ReadInt64; the name string sits between
            // the rank integers and the icon byte.
            MessageUtil.WriteInt64(buffer, AllianceId);
            MessageUtil.WriteInt32(buffer, Ranking);
            MessageUtil.WriteInt32(buffer, LastRanking);
            MessageUtil.WriteString(buffer, AllianceName);
            MessageUtil.WriteByte(buffer, IconType);
            MessageUtil.WriteInt32(buffer, Fame);
            MessageUtil.WriteInt32(buffer, PlayerCount);
        }
        override public void ReadImpl(RudpBuffer buffer) { 
            // Reads in exactly the order WriteImpl wrote; any mismatch shifts every later field.
            AllianceId = MessageUtil.ReadInt64(buffer);
            Ranking = MessageUtil.ReadInt32(buffer);
            LastRanking = MessageUtil.ReadInt32(buffer);
            AllianceName = MessageUtil.ReadString(buffer);
            IconType = MessageUtil.ReadByte(buffer);
            Fame = MessageUtil.ReadInt32(buffer);
            PlayerCount = MessageUtil.ReadInt32(buffer);
        }   
        public override bool Equals(object obj) {
            // Null, or an object of any other type, fails the as cast and returns false.
            AllianceRankingsMacro tmp = obj as AllianceRankingsMacro;
            if (tmp==null) return false;
            bool isEquals = new EqualsBuilder().IsEquals;
            return isEquals;
        }
        public override int GetHashCode() {
            return new HashCodeBuilder().HashCode;
        }
        /// <summary>
        /// A null AllianceName appends nothing, so it prints as an empty value.
        /// </summary>
        public override string ToString() {
        StringBuilder s = new StringBuilder();   
          s.Append("AllianceRankingsMacro [");
              s.Append("AllianceId = ");
              s.Append(AllianceId);
              s.Append(", ");
              s.Append("Ranking = ");
              s.Append(Ranking);
              s.Append(", ");
              s.Append("LastRanking = ");
              s.Append(LastRanking);
              s.Append(", ");
              s.Append("AllianceName = ");
              s.Append(AllianceName);
              s.Append(", ");
              s.Append("IconType = ");
              s.Append(IconType);
              s.Append(", ");
              s.Append("Fame = ");
              s.Append(Fame);
              s.Append(", ");
              s.Append("PlayerCount = ");
              s.Append(PlayerCount);
          s.Append("]");
          return s.ToString();
        }

     }
}
