/*
 * Returns a byte error code together with a callback URL string as message type 419. WriteImpl
 * emits ErrorCode and then IapCallbackUrl, and ReadImpl reads them in that same order.
 */
using System;
using System.Text;

namespace Message {
  public class GcQihooCheckIapResult : AbstractNetMessage
  {
		public GcQihooCheckIapResult() {}
    public GcQihooCheckIapResult(byte ErrorCode, string IapCallbackUrl)
    {
      this.ErrorCode = ErrorCode;
      this.IapCallbackUrl = IapCallbackUrl;
    }

    public byte ErrorCode { get; set; }

    public string IapCallbackUrl { get; set; }

    public override short Type {
        get { return 419; }
    }

    public override string TypeName {
        get { return "GC_QIHOO_CHECK_IAP_RESULT"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Always throws ArgumentException, whatever type is given.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // The byte goes first because ReadImpl reads ErrorCode before the string; swapping the order
      // on one side only misaligns the buffer.
      MessageUtil.WriteByte(buffer, this.ErrorCode);
      MessageUtil.WriteString(buffer, this.IapCallbackUrl);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.ErrorCode = MessageUtil.ReadByte(buffer);
      this.IapCallbackUrl = MessageUtil.ReadString(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcQihooCheckIapResult other = obj as GcQihooCheckIapResult;
			// Null or a different message class yields false before any comparison.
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
      sb.Append("GcQihooCheckIapResult [");		
			sb.Append("ErrorCode = ");
			sb.Append(this.ErrorCode);
      sb.Append(", ");
			sb.Append("IapCallbackUrl = ");
			sb.Append(this.IapCallbackUrl);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
