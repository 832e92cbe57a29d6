/*
 * Carries a one-byte Result as message type 224, written and read as a single byte. Two instances
 * are equal only when their Result bytes match.
 */
using System;
using System.Text;

namespace Message {
  public class GcRevengeResult : AbstractNetMessage
  {
		public GcRevengeResult() {}
    public GcRevengeResult(byte Result)
    {
      this.Result = Result;
    }

    public byte Result { get; set; }

    public override short Type {
        get { return 224; }
    }

    public override string TypeName {
        get { return "GC_REVENGE_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException on every call.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // The single byte written here is the whole body, read back by ReadByte in ReadImpl.
      MessageUtil.WriteByte(buffer, this.Result);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.Result = MessageUtil.ReadByte(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcRevengeResult other = obj as GcRevengeResult;
			// Null or another class returns false before Result is compared.
			if (other == null) {
				return false;
			}
      bool isEquals = new EqualsBuilder()
        .IsEquals && this.Result == other.Result;
      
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
      sb.Append("GcRevengeResult [");		
			sb.Append("Result = ");
			sb.Append(this.Result);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
