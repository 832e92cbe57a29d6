/*
 * Carries a 64-bit AllianceId as message type 162. WriteImpl writes it with WriteInt64 and
 * ReadImpl reads it back with ReadInt64.
 */
using System;
using System.Text;

namespace Message {
  public class GcRoleInfoUpdated : AbstractNetMessage
  {
		public GcRoleInfoUpdated() {}
    public GcRoleInfoUpdated(long AllianceId)
    {
      this.AllianceId = AllianceId;
    }

    public long AllianceId { get; set; }

    public override short Type {
        get { return 162; }
    }

    public override string TypeName {
        get { return "GC_ROLE_INFO_UPDATED"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException for every type value.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // The width here, Int64, must match the ReadInt64 in ReadImpl, or the reader falls out of
      // step with the buffer.
      MessageUtil.WriteInt64(buffer, this.AllianceId);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.AllianceId = MessageUtil.ReadInt64(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcRoleInfoUpdated other = obj as GcRoleInfoUpdated;
			// A null or foreign object returns false at once.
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
      sb.Append("GcRoleInfoUpdated [");		
			sb.Append("AllianceId = ");
			sb.Append(this.AllianceId);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
