/*
 * Sends five numbers as message 175, in this order: VipType, Level and MtPoint as 32-bit ints,
 * RemainingTime as a 64-bit int, and ReturnCrystal as a 32-bit int. ReadImpl reads the same
 * sequence back, so the field order in WriteImpl and ReadImpl must match exactly.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcVipInfo : AbstractNetMessage {
	public GcVipInfo() {}

	/// <summary>
	/// The parameters are in wire order.
	/// </summary>
	public GcVipInfo(int VipType, int Level, int MtPoint, long RemainingTime, int ReturnCrystal){
		this.VipType = VipType;
		this.Level = Level;
		this.MtPoint = MtPoint;
		this.RemainingTime = RemainingTime;
		this.ReturnCrystal = ReturnCrystal;
	}

	public int VipType { get; set; }
	public int Level { get; set; }
	public int MtPoint { get; set; }
	/// <summary>
	/// The only 64-bit field. Writing it with WriteInt32 would shift the boundary at which
	/// ReturnCrystal is read.
	/// </summary>
	public long RemainingTime { get; set; }
	public int ReturnCrystal { get; set; }

	public override short Type { get { return 175; } }

	public override string TypeName { get { return "GC_VIP_INFO"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	/// <summary>
	/// The layout is int32, int32, int32, int64, int32. For example, the values 1, 2, 30, 3600, 5
	/// are written in exactly that order.
	/// </summary>
	public override void WriteImpl(RudpBuffer buffer) {
		MessageUtil.WriteInt32(buffer, VipType);
		MessageUtil.WriteInt32(buffer, Level);
		MessageUtil.WriteInt32(buffer, MtPoint);
		MessageUtil.WriteInt64(buffer, RemainingTime);
		MessageUtil.WriteInt32(buffer, ReturnCrystal);
	}

	/// <summary>
	/// Each read must use the same width as the matching write; a mismatch misaligns every later
	/// field.
	/// </summary>
	public override void ReadImpl(RudpBuffer buffer) {
		VipType = MessageUtil.ReadInt32(buffer);
		Level = MessageUtil.ReadInt32(buffer);
		MtPoint = MessageUtil.ReadInt32(buffer);
		RemainingTime = MessageUtil.ReadInt64(buffer);
		ReturnCrystal = MessageUtil.ReadInt32(buffer);
	}

	public override bool Equals(object obj) {
		GcVipInfo rhs = obj as GcVipInfo;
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
	/// Lists the fields in wire order, for example "GcVipInfo [VipType = 1, Level = 2, MtPoint =
	/// 30, RemainingTime = 3600, ReturnCrystal = 5]".
	/// </summary>
	public override string ToString() {
		StringBuilder builder =  new StringBuilder();
		builder.Append("GcVipInfo [");
		builder.Append("VipType = ");
		builder.Append(VipType);
		builder.Append(", ");
		builder.Append("Level = ");
		builder.Append(Level);
		builder.Append(", ");
		builder.Append("MtPoint = ");
		builder.Append(MtPoint);
		builder.Append(", ");
		builder.Append("RemainingTime = ");
		builder.Append(RemainingTime);
		builder.Append(", ");
		builder.Append("ReturnCrystal = ");
		builder.Append(ReturnCrystal);
		builder.Append("]");
		return builder.ToString();
	}

}

}
