/*
 * Delivers one access-token string as message type 421, written with WriteString and read back
 * with ReadString as the entire message body.
 */
using System;
using System.Text;

namespace Message {
  public class GcQihooRefreshAccessToken : AbstractNetMessage
  {
		public GcQihooRefreshAccessToken() {}
    public GcQihooRefreshAccessToken(string AccessToken)
    {
      this.AccessToken = AccessToken;
    }

    public string AccessToken { get; set; }

    public override short Type {
        get { return 421; }
    }

    public override string TypeName {
        get { return "GC_QIHOO_REFRESH_ACCESS_TOKEN"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException on every call, with the given type in the text.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // Nothing is written before or after the string, so ReadImpl's single ReadString consumes
      // the whole body.
      MessageUtil.WriteString(buffer, this.AccessToken);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.AccessToken = MessageUtil.ReadString(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcQihooRefreshAccessToken other = obj as GcQihooRefreshAccessToken;
			// A null or non-matching object returns false straight away.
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
      sb.Append("GcQihooRefreshAccessToken [");		
			sb.Append("AccessToken = ");
			sb.Append(this.AccessToken);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
