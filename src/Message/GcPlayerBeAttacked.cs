/*
 * Carries one 32-bit BattleTime value as message type 124. WriteImpl writes it with WriteInt32 and
 * ReadImpl reads it back with ReadInt32 into the property.
 */
using System;
using System.Text;

namespace Message {
  public class GcPlayerBeAttacked : AbstractNetMessage
  {
		public GcPlayerBeAttacked() {}
    public GcPlayerBeAttacked(int BattleTime)
    {
      this.BattleTime = BattleTime;
    }

    public int BattleTime { get; set; }

    public override short Type {
        get { return 124; }
    }

    public override string TypeName {
        get { return "GC_PLAYER_BE_ATTACKED"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException for every type value passed, naming that value.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      // The body holds only this value, so ReadImpl must read it with a matching ReadInt32 to stay
      // aligned.
      MessageUtil.WriteInt32(buffer, this.BattleTime);
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      this.BattleTime = MessageUtil.ReadInt32(buffer);
    }

    public override bool Equals(System.Object obj)
    {
      GcPlayerBeAttacked other = obj as GcPlayerBeAttacked;
			// Null or an object of another class ends the comparison with false at once.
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
      sb.Append("GcPlayerBeAttacked [");		
			sb.Append("BattleTime = ");
			sb.Append(this.BattleTime);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
