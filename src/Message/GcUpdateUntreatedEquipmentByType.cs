/*
 * Sends a byte, EquipGetType, and then a length-prefixed array of UntreatedEquipMacro as message
 * 167. WriteImpl puts the byte first, then the count and each macro through WriteMacro. ReadImpl
 * takes them in the same order and casts each macro back.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcUpdateUntreatedEquipmentByType : AbstractNetMessage {
	public GcUpdateUntreatedEquipmentByType() {}

	public GcUpdateUntreatedEquipmentByType(byte EquipGetType, UntreatedEquipMacro[] UntreatedEquipment){
		this.EquipGetType = EquipGetType;
		this.UntreatedEquipment = UntreatedEquipment;
	}

	/// <summary>
	/// Written as a single byte ahead of the array, so the reader takes it before the count.
	/// </summary>
	public byte EquipGetType { get; set; }
	public UntreatedEquipMacro[] UntreatedEquipment { get; set; }

	public override short Type { get { return 167; } }

	public override string TypeName { get { return "GC_UPDATE_UNTREATED_EQUIPMENT_BY_TYPE"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		MessageUtil.WriteByte(buffer, EquipGetType);
		// Null sends the NEG_INT_ONE count and no macros. An empty array sends 0, which the reader
		// turns into an empty array.
		if(UntreatedEquipment == null){
			MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
		} else {
			MessageUtil.WriteInt32(buffer, UntreatedEquipment.Length);
			foreach(UntreatedEquipMacro v in UntreatedEquipment){
				MessageUtil.WriteMacro(buffer,v);
			}
		}
	}

	public override void ReadImpl(RudpBuffer buffer) {
		EquipGetType = MessageUtil.ReadByte(buffer);
		int UntreatedEquipment_Length = MessageUtil.ReadInt32(buffer);
		// A negative count skips allocation and leaves UntreatedEquipment as it was. A count of 2
		// after EquipGetType reads two macros.
		if(UntreatedEquipment_Length >= 0){
			UntreatedEquipment = new UntreatedEquipMacro[UntreatedEquipment_Length];
			for(int i=0;i<UntreatedEquipment_Length;i++){
				// The cast throws InvalidCastException if ReadMacro returns a non-null macro of
				// another type.
				UntreatedEquipment[i] = (UntreatedEquipMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj) {
		GcUpdateUntreatedEquipmentByType rhs = obj as GcUpdateUntreatedEquipmentByType;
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

	public override string ToString() {
		StringBuilder builder =  new StringBuilder();
		builder.Append("GcUpdateUntreatedEquipmentByType [");
		builder.Append("EquipGetType = ");
		builder.Append(EquipGetType);
		builder.Append(", ");
		builder.Append("UntreatedEquipment = ");
		builder.Append(UntreatedEquipment);
		builder.Append("]");
		return builder.ToString();
	}

}

}
