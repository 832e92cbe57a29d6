/*
 * Sends a ranking list plus a separate SelfInfo entry as message type 156. WriteImpl writes a
 * length-prefixed array of PlayerRankingsMacro and then SelfInfo, and ReadImpl reads them back in
 * that same order, so reordering either side breaks the other.
 */
using System;
using System.Text;

namespace Message {
  public class GcPlayerRankings : AbstractNetMessage
  {
		public GcPlayerRankings() {}
    public GcPlayerRankings(PlayerRankingsMacro[] Rankings, PlayerRankingsMacro SelfInfo)
    {
      this.Rankings = Rankings;
      this.SelfInfo = SelfInfo;
    }

    public PlayerRankingsMacro[] Rankings { get; set; }

    public PlayerRankingsMacro SelfInfo { get; set; }

    public override short Type {
        get { return 156; }
    }

    public override string TypeName {
        get { return "GC_PLAYER_RANKINGS"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      
// A null array is sent as length -1 with no elements, which keeps it apart from an empty array
// sent as 0. Example: three rankings write 3, then three macros, then SelfInfo.
if (Rankings == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, Rankings.Length);
        foreach (PlayerRankingsMacro _Rankings in Rankings) {
          MessageUtil.WriteMacro(buffer, _Rankings);
        }
      }
      
      MessageUtil.WriteMacro(buffer, this.SelfInfo);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      
int RankingsLength = MessageUtil.ReadInt32(buffer);
      // Any negative length, not only -1, skips allocation and leaves Rankings as it was, which is
      // null on a freshly built message.
      if (RankingsLength >= 0) {
         this.Rankings = new PlayerRankingsMacro[RankingsLength];
        for (int i = 0; i < RankingsLength; ++i) {
          // The cast throws InvalidCastException if the macro read is of another class; a null
          // result passes through.
          this.Rankings[i] = (PlayerRankingsMacro) MessageUtil.ReadMacro(buffer);
        }
      }
      
      // SelfInfo comes after the last array element, matching the order WriteImpl used.
      this.SelfInfo = (PlayerRankingsMacro) MessageUtil.ReadMacro(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcPlayerRankings other = obj as GcPlayerRankings;
			if (other == null) {
				return false;
			}
      bool isEquals = new EqualsBuilder()
        .IsEquals;
      
      return isEquals;
    }

    public override int GetHashCode()
    {
      return new HashCodeBuilder()
        .HashCode;
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("GcPlayerRankings [");		
			sb.Append("Rankings = ");
			sb.Append(this.Rankings);
      sb.Append(", ");
			sb.Append("SelfInfo = ");
			sb.Append(this.SelfInfo);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
