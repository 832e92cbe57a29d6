/*
 * Wraps a single RecordHeroInfoMacro as message type 128. WriteImpl writes it with WriteMacro and
 * ReadImpl reads a macro back and casts it.
 */
using System;
using System.Text;

namespace Message {
  public class GcRecordHeroInfo : AbstractNetMessage
  {
		public GcRecordHeroInfo() {}
    public GcRecordHeroInfo(RecordHeroInfoMacro Hero)
    {
      this.Hero = Hero;
    }

    public RecordHeroInfoMacro Hero { get; set; }

    public override short Type {
        get { return 128; }
    }

    public override string TypeName {
        get { return "GC_RECORD_HERO_INFO"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException for any type value.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      MessageUtil.WriteMacro(buffer, this.Hero);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      // The cast throws InvalidCastException if the macro read is not a RecordHeroInfoMacro; null
      // passes through unchanged.
      this.Hero = (RecordHeroInfoMacro) MessageUtil.ReadMacro(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcRecordHeroInfo other = obj as GcRecordHeroInfo;
			if (other == null) {
				return false;
			}
      // Object.Equals treats two null heroes as equal and one null as unequal; otherwise Hero's
      // own Equals decides.
      bool isEquals = new EqualsBuilder()
        .IsEquals && System.Object.Equals(this.Hero, other.Hero);
      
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
      sb.Append("GcRecordHeroInfo [");		
			sb.Append("Hero = ");
			sb.Append(this.Hero);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
