/*
 * Message type 219 carries no fields: WriteImpl and ReadImpl put and take nothing, so the type
 * code is the whole content.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcTargetCanNotAttackNow : AbstractNetMessage {
	public GcTargetCanNotAttackNow() {}

	public override short Type { get { return 219; } }

	public override string TypeName { get { return "GC_TARGET_CAN_NOT_ATTACK_NOW"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	/// <summary>
	/// Writes nothing. If a field is added, ReadImpl needs a matching read at the same position.
	/// </summary>
	public override void WriteImpl(RudpBuffer buffer) {
	}

	public override void ReadImpl(RudpBuffer buffer) {
	}

	public override bool Equals(object obj) {
		GcTargetCanNotAttackNow rhs = obj as GcTargetCanNotAttackNow;
		if (rhs == null) {
			return false; 
		} 
		bool eq = new EqualsBuilder()
		.IsEquals;
		return eq; 
	} 

	public override int GetHashCode(){ 
		return new HashCodeBuilder().HashCode; 
	} 

	/// <summary>
	/// Always yields "GcTargetCanNotAttackNow []" because the class has no properties.
	/// </summary>
	public override string ToString() {
		StringBuilder builder =  new StringBuilder();
		builder.Append("GcTargetCanNotAttackNow [");
		builder.Append("]");
		return builder.ToString();
	}

}

}
