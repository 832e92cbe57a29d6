/*
 * Sends a list of BattleReportLogMacro entries as message type 207. The list goes out as an Int32
 * count followed by that many macros, with -1 standing for a null list. ReadImpl mirrors the
 * write, and Equals compares the lists element by element.
 */
using System;
using System.Collections;
using System.Text;

namespace Message {
  public class GcRefreshBattleReportLog : AbstractNetMessage
  {
		public GcRefreshBattleReportLog() {}
    public GcRefreshBattleReportLog(BattleReportLogMacro[] BattleReportLogList)
    {
      this.BattleReportLogList = BattleReportLogList;
    }

    public BattleReportLogMacro[] BattleReportLogList { get; set; }

    public override short Type {
        get { return 207; }
    }

    public override string TypeName {
        get { return "GC_REFRESH_BATTLE_REPORT_LOG"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Every call throws ArgumentException carrying the given type.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      
// Null writes only -1; an empty array writes only 0; five entries write 5 followed by five macros.
if (BattleReportLogList == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, BattleReportLogList.Length);
        foreach (BattleReportLogMacro _BattleReportLogList in BattleReportLogList) {
          MessageUtil.WriteMacro(buffer, _BattleReportLogList);
        }
      }
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      
int BattleReportLogListLength = MessageUtil.ReadInt32(buffer);
      // Negative counts skip the read entirely and leave the property as it was.
      if (BattleReportLogListLength >= 0) {
         this.BattleReportLogList = new BattleReportLogMacro[BattleReportLogListLength];
        for (int i = 0; i < BattleReportLogListLength; ++i) {
          // The cast throws InvalidCastException if a macro of another class is read.
          this.BattleReportLogList[i] = (BattleReportLogMacro) MessageUtil.ReadMacro(buffer);
        }
      }
    }

    public override bool Equals(System.Object obj)
    {
      GcRefreshBattleReportLog other = obj as GcRefreshBattleReportLog;
			if (other == null) {
				return false;
			}
      // StructuralEqualityComparer counts two null arrays as equal and one null as unequal.
      // Otherwise the arrays must have the same length and each pair of elements must match by
      // Equals.
      bool isEquals = new EqualsBuilder()
        .IsEquals
        && StructuralComparisons.StructuralEqualityComparer.Equals(this.BattleReportLogList, other.BattleReportLogList);
      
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
      sb.Append("GcRefreshBattleReportLog [");		
			sb.Append("BattleReportLogList = ");
			sb.Append(this.BattleReportLogList);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
