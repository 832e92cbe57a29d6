/*
 * Sends OverTime as a 64-bit integer, then CanPopup and CanClaim as two booleans, as message 859.
 * ReadImpl reads them back in the same order. The fields are matched by position only, so swapping
 * two writes without swapping the reads would put CanClaim's value into CanPopup.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcUpdateSpecialActivity1 : AbstractNetMessage {
	public GcUpdateSpecialActivity1() {}

	public GcUpdateSpecialActivity1(long OverTime, bool CanPopup, bool CanClaim){
		this.OverTime = OverTime;
		this.CanPopup = CanPopup;
		this.CanClaim = CanClaim;
	}

	/// <summary>
	/// A long written with WriteInt64, so the full 64-bit range round-trips.
	/// </summary>
	public long OverTime { get; set; }
	public bool CanPopup { get; set; }
	public bool CanClaim { get; set; }

	public override short Type { get { return 859; } }

	public override string TypeName { get { return "GC_UPDATE_SPECIAL_ACTIVITY1"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		// The sequence int64, bool, bool is the wire layout, and ReadImpl depends on it.
		MessageUtil.WriteInt64(buffer, OverTime);
		MessageUtil.WriteBool(buffer, CanPopup);
		MessageUtil.WriteBool(buffer, CanClaim);
	}

	public override void ReadImpl(RudpBuffer buffer) {
		OverTime = MessageUtil.ReadInt64(buffer);
		CanPopup = MessageUtil.ReadBool(buffer);
		CanClaim = MessageUtil.ReadBool(buffer);
	}

	public override bool Equals(object obj) {
		GcUpdateSpecialActivity1 rhs = obj as GcUpdateSpecialActivity1;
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
	/// Prints the fields in wire order, for example "GcUpdateSpecialActivity1 [OverTime = 5,
	/// CanPopup = True, CanClaim = False]".
	/// </summary>
	public override string ToString() {
		StringBuilder builder =  new StringBuilder();
		builder.Append("GcUpdateSpecialActivity1 [");
		builder.Append("OverTime = ");
		builder.Append(OverTime);
		builder.Append(", ");
		builder.Append("CanPopup = ");
		builder.Append(CanPopup);
		builder.Append(", ");
		builder.Append("CanClaim = ");
		builder.Append(CanClaim);
		builder.Append("]");
		return builder.ToString();
	}

}

}
