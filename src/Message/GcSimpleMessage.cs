/*
 * Carries two 16-bit values, Erroecode and CgMessageId, as message type 121. WriteImpl writes them
 * and ReadImpl reads them as Int16 in that order.
 */
using System;
using System.Text;

namespace Message {
  public class GcSimpleMessage : AbstractNetMessage
  {
		public GcSimpleMessage() {}
    public GcSimpleMessage(short Erroecode, short CgMessageId)
    {
      this.Erroecode = Erroecode;
      this.CgMessageId = CgMessageId;
    }

    public short Erroecode { get; set; }

    public short CgMessageId { get; set; }

    public override short Type {
        get { return 121; }
    }

    public override string TypeName {
        get { return "GC_SIMPLE_MESSAGE"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException on every call.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // Neither short is tagged, so keeping Erroecode first in both WriteImpl and ReadImpl is the
      // only thing that keeps the two values from being swapped.
      MessageUtil.WriteInt16(buffer, this.Erroecode);
      MessageUtil.WriteInt16(buffer, this.CgMessageId);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.Erroecode = MessageUtil.ReadInt16(buffer);
      this.CgMessageId = MessageUtil.ReadInt16(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcSimpleMessage other = obj as GcSimpleMessage;
			// Null or a different class ends the check with false.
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
      sb.Append("GcSimpleMessage [");		
			sb.Append("Erroecode = ");
			sb.Append(this.Erroecode);
      sb.Append(", ");
			sb.Append("CgMessageId = ");
			sb.Append(this.CgMessageId);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
