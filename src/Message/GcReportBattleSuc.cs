/*
 * Carries no fields, only the type 220. WriteImpl and ReadImpl are both empty, so the message body
 * has zero length.
 */
using System;
using System.Text;

namespace Message {
  public class GcReportBattleSuc : AbstractNetMessage
  {
		public GcReportBattleSuc() {}

    public override short Type {
        get { return 220; }
    }

    public override string TypeName {
        get { return "GC_REPORT_BATTLE_SUC"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Always throws ArgumentException naming the type.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    /// <summary>
    /// Nothing is written; ReadImpl likewise reads nothing, so the two stay aligned.
    /// </summary>
    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      
    }

    public override bool Equals(System.Object obj)
    {
      GcReportBattleSuc other = obj as GcReportBattleSuc;
			// Null or a different class returns false.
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
      sb.Append("GcReportBattleSuc [");		
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
