/*
 * Returns a bool Result and an int CurrentTitle as message type 179. WriteImpl writes Result with
 * WriteBool and then CurrentTitle with WriteInt32, and ReadImpl reads them back in the same order.
 */
using System;
using System.Text;

namespace Message {
  public class GcSetCurrentTitleResult : AbstractNetMessage
  {
		public GcSetCurrentTitleResult() {}
    public GcSetCurrentTitleResult(bool Result, int CurrentTitle)
    {
      this.Result = Result;
      this.CurrentTitle = CurrentTitle;
    }

    public bool Result { get; set; }

    public int CurrentTitle { get; set; }

    /// <summary>
    /// Holds the same 179 that Type returns, so code can use the type without an instance; the two
    /// values must be kept equal.
    /// </summary>
    public const short MsgType = 179;

    public override short Type {
        get { return 179; }
    }

    public override string TypeName {
        get { return "GC_SET_CURRENT_TITLE_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Always throws ArgumentException with the given type.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // The bool comes before the int here and in ReadImpl; changing the order on one side only
      // corrupts both values.
      MessageUtil.WriteBool(buffer, this.Result);
      MessageUtil.WriteInt32(buffer, this.CurrentTitle);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.Result = MessageUtil.ReadBool(buffer);
      this.CurrentTitle = MessageUtil.ReadInt32(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcSetCurrentTitleResult other = obj as GcSetCurrentTitleResult;
			// A null or non-matching object yields false.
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
      sb.Append("GcSetCurrentTitleResult [");		
			sb.Append("Result = ");
			sb.Append(this.Result);
      sb.Append(", ");
			sb.Append("CurrentTitle = ");
			sb.Append(this.CurrentTitle);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
