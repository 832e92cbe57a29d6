/*
 * Signals by its type alone, 860, with an empty body: WriteImpl writes nothing and ReadImpl reads
 * nothing.
 */
using System;
using System.Text;

namespace Message {
  public class GcRemoveSpecialActivity1 : AbstractNetMessage
  {
		public GcRemoveSpecialActivity1() {}

    public override short Type {
        get { return 860; }
    }

    public override string TypeName {
        get { return "GC_REMOVE_SPECIAL_ACTIVITY1"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException for every type passed.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    /// <summary>
    /// No bytes are written, so the type value is the whole content of this message.
    /// </summary>
    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      
    }

    public override bool Equals(System.Object obj)
    {
      GcRemoveSpecialActivity1 other = obj as GcRemoveSpecialActivity1;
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
      sb.Append("GcRemoveSpecialActivity1 [");		
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
