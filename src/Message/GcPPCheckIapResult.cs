/*
 * Carries a single byte result code as network message type 405. WriteImpl puts that one byte into
 * a Rudp buffer and ReadImpl takes it back out, so the two must stay in step.
 */
using System;
using System.Text;

namespace Message {
  public class GcPPCheckIapResult : AbstractNetMessage
  {
		public GcPPCheckIapResult() {}
    public GcPPCheckIapResult(byte ErrorCode)
    {
      this.ErrorCode = ErrorCode;
    }

    public byte ErrorCode { get; set; }

    public override short Type {
        get { return 405; }
    }

    public override string TypeName {
        get { return "GC_P_P_CHECK_IAP_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Every call throws ArgumentException, whatever type is passed, with that type in the text,
      // so this message never builds a nested macro by type.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      MessageUtil.WriteByte(buffer, this.ErrorCode);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.ErrorCode = MessageUtil.ReadByte(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcPPCheckIapResult other = obj as GcPPCheckIapResult;
			// A null argument or an object of any other class returns false before the builder is
			// consulted.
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
      sb.Append("GcPPCheckIapResult [");		
			sb.Append("ErrorCode = ");
			sb.Append(this.ErrorCode);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
