/*
 * Sends a list of RecordEquipmentInfoMacro as message 171: a count, then each macro through
 * MessageUtil.WriteMacro. ReadImpl mirrors this by reading the count, sizing the array and casting
 * each ReadMacro result.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcUpdateEquipmentInBag : AbstractNetMessage {
	public GcUpdateEquipmentInBag() {}

	public GcUpdateEquipmentInBag(RecordEquipmentInfoMacro[] EquipList){
		this.EquipList = EquipList;
	}

	public RecordEquipmentInfoMacro[] EquipList { get; set; }

	public override short Type { get { return 171; } }

	public override string TypeName { get { return "GC_UPDATE_EQUIPMENT_IN_BAG"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		// Null goes out as the NEG_INT_ONE count with no elements, so the reader keeps its current
		// EquipList instead of allocating one.
		if(EquipList == null){
			MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
		} else {
			MessageUtil.WriteInt32(buffer, EquipList.Length);
			foreach(RecordEquipmentInfoMacro v in EquipList){
				MessageUtil.WriteMacro(buffer,v);
			}
		}
	}

	public override void ReadImpl(RudpBuffer buffer) {
		int EquipList_Length = MessageUtil.ReadInt32(buffer);
		// Only a count of zero or more replaces EquipList. For example, a count of 2 reads exactly
		// two macros in written order.
		if(EquipList_Length >= 0){
			EquipList = new RecordEquipmentInfoMacro[EquipList_Length];
			for(int i=0;i<EquipList_Length;i++){
				// The cast throws InvalidCastException if ReadMacro returns a non-null macro of
				// another type.
				EquipList[i] = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj) {
		GcUpdateEquipmentInBag rhs = obj as GcUpdateEquipmentInBag;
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
		builder.Append("GcUpdateEquipmentInBag [");
		builder.Append("EquipList = ");
		builder.Append(EquipList);
		builder.Append("]");
		return builder.ToString();
	}

}

}
