/*
 * Sends an array of RecordTroopProducedMacro as message 129: a count, then each element written
 * through MessageUtil.WriteMacro. ReadImpl reads the count, allocates the array and casts each
 * ReadMacro result back to RecordTroopProducedMacro.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcTroopInfo : AbstractNetMessage {
	public GcTroopInfo() {}

	public GcTroopInfo(RecordTroopProducedMacro[] TroopProducedRecords){
		this.TroopProducedRecords = TroopProducedRecords;
	}

	public RecordTroopProducedMacro[] TroopProducedRecords { get; set; }

	public override short Type { get { return 129; } }

	public override string TypeName { get { return "GC_TROOP_INFO"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		// Null is sent as the NEG_INT_ONE count with nothing after it, while an empty array sends
		// 0.
		if(TroopProducedRecords == null){
			MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
		} else {
			MessageUtil.WriteInt32(buffer, TroopProducedRecords.Length);
			foreach(RecordTroopProducedMacro v in TroopProducedRecords){
				MessageUtil.WriteMacro(buffer,v);
			}
		}
	}

	public override void ReadImpl(RudpBuffer buffer) {
		int TroopProducedRecords_Length = MessageUtil.ReadInt32(buffer);
		// A negative count leaves TroopProducedRecords untouched. A count of 3 allocates three
		// slots and reads three macros in the order they were written.
		if(TroopProducedRecords_Length >= 0){
			TroopProducedRecords = new RecordTroopProducedMacro[TroopProducedRecords_Length];
			for(int i=0;i<TroopProducedRecords_Length;i++){
				// The cast throws InvalidCastException if ReadMacro returns a non-null object of
				// another macro type.
				TroopProducedRecords[i] = (RecordTroopProducedMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj) {
		GcTroopInfo rhs = obj as GcTroopInfo;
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
		builder.Append("GcTroopInfo [");
		builder.Append("TroopProducedRecords = ");
		builder.Append(TroopProducedRecords);
		builder.Append("]");
		return builder.ToString();
	}

}

}
