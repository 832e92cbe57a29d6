/*
 * Carries two Int32 timer values, ShieldLeftTime and ShieldBuyCdLeftTime, as message type 160.
 * WriteImpl writes them and ReadImpl reads them in that order.
 */
using System;
using System.Text;

namespace Message {
  public class GcShiledUpdate : AbstractNetMessage
  {
		public GcShiledUpdate() {}
    public GcShiledUpdate(int ShieldLeftTime, int ShieldBuyCdLeftTime)
    {
      this.ShieldLeftTime = ShieldLeftTime;
      this.ShieldBuyCdLeftTime = ShieldBuyCdLeftTime;
    }

    public int ShieldLeftTime { get; set; }

    public int ShieldBuyCdLeftTime { get; set; }

    public override short Type {
        get { return 160; }
    }

    public override string TypeName {
        get { return "GC_SHILED_UPDATE"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException for every type value.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // Both fields are untagged Int32 values, so only their order tells them apart. Swapping the
      // lines here or in ReadImpl exchanges the two values without any error.
      MessageUtil.WriteInt32(buffer, this.ShieldLeftTime);
      MessageUtil.WriteInt32(buffer, this.ShieldBuyCdLeftTime);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.ShieldLeftTime = MessageUtil.ReadInt32(buffer);
      this.ShieldBuyCdLeftTime = MessageUtil.ReadInt32(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcShiledUpdate other = obj as GcShiledUpdate;
			// Returns false for null or an object of another class.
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
      sb.Append("GcShiledUpdate [");		
			sb.Append("ShieldLeftTime = ");
			sb.Append(this.ShieldLeftTime);
      sb.Append(", ");
			sb.Append("ShieldBuyCdLeftTime = ");
			sb.Append(this.ShieldBuyCdLeftTime);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
