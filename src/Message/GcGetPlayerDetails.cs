/*
 * Carries a snapshot of one player's details and converts it to and from a RudpBuffer. The
 * snapshot holds an id, a name, level, title and fame, a role record, a troop technology record
 * and six arrays of record macros. WriteImpl and ReadImpl walk one fixed field order, so they must
 * change together: adding, removing or reordering a field on one side shifts every later read on
 * the other. Scalars and single macros go through the matching MessageUtil call. Each array is
 * sent as a signed Int32 count followed by that many macros, with -1 standing for a null array.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcGetPlayerDetails : AbstractNetMessage
{

	public GcGetPlayerDetails()
	{
	}

	/// <summary>
	/// Assigns each argument to the property of the same name. Arrays are stored by reference, so
	/// later edits to the caller's array also appear in this message.
	/// </summary>
	public GcGetPlayerDetails(long Uid, String PlayerName, int PlayerLevel, int PlayerTitle, int PlayerFame, RoleRecordMacro RoleRecord, RecordBuildingInfoMacro[] BuildingRecords, RecordResourceProducingMacro[] ResourceProducingRecords, RecordTroopProducingMacro[] TroopProducingRecords, RecordTroopProducedMacro[] TroopProducedRecords, RecordTroopTechnologyMacro TroopTechnologyRecord, RecordSundryMacro[] SundryRecord, AllianceTroopMacro[] AllianceTroop)
	{
		this.Uid = Uid;
		this.PlayerName = PlayerName;
		this.PlayerLevel = PlayerLevel;
		this.PlayerTitle = PlayerTitle;
		this.PlayerFame = PlayerFame;
		this.RoleRecord = RoleRecord;
		this.BuildingRecords = BuildingRecords;
		this.ResourceProducingRecords = ResourceProducingRecords;
		this.TroopProducingRecords = TroopProducingRecords;
		this.TroopProducedRecords = TroopProducedRecords;
		this.TroopTechnologyRecord = TroopTechnologyRecord;
		this.SundryRecord = SundryRecord;
		this.AllianceTroop = AllianceTroop;
	}

	public long Uid
	{
		get; set;
	}

	public String PlayerName
	{
		get; set;
	}

	public int PlayerLevel
	{
		get; set;
	}

	public int PlayerTitle
	{
		get; set;
	}

	public int PlayerFame
	{
		get; set;
	}

	public RoleRecordMacro RoleRecord
	{
		get; set;
	}

	public RecordBuildingInfoMacro[] BuildingRecords
	{
		get; set;
	}

	public RecordResourceProducingMacro[] ResourceProducingRecords
	{
		get; set;
	}

	public RecordTroopProducingMacro[] TroopProducingRecords
	{
		get; set;
	}

	public RecordTroopProducedMacro[] TroopProducedRecords
	{
		get; set;
	}

	public RecordTroopTechnologyMacro TroopTechnologyRecord
	{
		get; set;
	}

	public RecordSundryMacro[] SundryRecord
	{
		get; set;
	}

	public AllianceTroopMacro[] AllianceTroop
	{
		get; set;
	}

	/// <summary>
	/// Constant message id for this class; every instance reports 215, and TypeName below is
	/// likewise constant.
	/// </summary>
	public override short Type 
	{
		get {
			return 215;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_GET_PLAYER_DETAILS";
		}
	}

	/// <summary>
	/// Throws ArgumentException for any type value; for example, type 7 gives "local 7's class does
	/// not exist". This message has no local macro classes to build.
	/// </summary>
	protected override AbstractMacro NewLocal(short type)
	{
		throw new System.ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer)
	{
		// This sequence is the wire layout: Int64 Uid, string PlayerName, three Int32s, the role
		// macro, four arrays, the technology macro, then two more arrays. ReadImpl must consume
		// the fields in exactly this order.
		MessageUtil.WriteInt64(buffer, Uid);
		MessageUtil.WriteString(buffer, PlayerName);
		MessageUtil.WriteInt32(buffer, PlayerLevel);
		MessageUtil.WriteInt32(buffer, PlayerTitle);
		MessageUtil.WriteInt32(buffer, PlayerFame);
		MessageUtil.WriteMacro(buffer, RoleRecord);
		
		// A null array is written as a lone -1 with no items, which ReadImpl's negative-length
		// check recognizes. An empty array writes 0 and reads back as an empty array, so null and
		// empty stay distinct on the wire.
		if(BuildingRecords == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, BuildingRecords.Length);
			foreach(RecordBuildingInfoMacro BuildingRecordsItem in BuildingRecords) {
				MessageUtil.WriteMacro (buffer, BuildingRecordsItem);
			}
		}
		if(ResourceProducingRecords == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, ResourceProducingRecords.Length);
			foreach(RecordResourceProducingMacro ResourceProducingRecordsItem in ResourceProducingRecords) {
				MessageUtil.WriteMacro (buffer, ResourceProducingRecordsItem);
			}
		}
		if(TroopProducingRecords == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, TroopProducingRecords.Length);
			foreach(RecordTroopProducingMacro TroopProducingRecordsItem in TroopProducingRecords) {
				MessageUtil.WriteMacro (buffer, TroopProducingRecordsItem);
			}
		}
		if(TroopProducedRecords == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, TroopProducedRecords.Length);
			foreach(RecordTroopProducedMacro TroopProducedRecordsItem in TroopProducedRecords) {
				MessageUtil.WriteMacro (buffer, TroopProducedRecordsItem);
			}
		}
		// TroopTechnologyRecord is a single macro placed between the fourth and fifth arrays. Its
		// position must match ReadImpl, which reads it right after TroopProducedRecords.
		MessageUtil.WriteMacro(buffer, TroopTechnologyRecord);
		if(SundryRecord == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, SundryRecord.Length);
			foreach(RecordSundryMacro SundryRecordItem in SundryRecord) {
				MessageUtil.WriteMacro (buffer, SundryRecordItem);
			}
		}
		if(AllianceTroop == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, AllianceTroop.Length);
			foreach(AllianceTroopMacro AllianceTroopItem in AllianceTroop) {
				MessageUtil.WriteMacro (buffer, AllianceTroopItem);
			}
		}

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		// Reads fields in the order WriteImpl wrote them. Each macro result is cast to its
		// expected type, so a non-null macro of another type at that position raises
		// InvalidCastException.
		Uid = MessageUtil.ReadInt64(buffer); 
		PlayerName = MessageUtil.ReadString(buffer); 
		PlayerLevel = MessageUtil.ReadInt32(buffer); 
		PlayerTitle = MessageUtil.ReadInt32(buffer); 
		PlayerFame = MessageUtil.ReadInt32(buffer);
		RoleRecord = (RoleRecordMacro)MessageUtil.ReadMacro(buffer); 
		// A negative count such as -1 skips allocation and leaves BuildingRecords unchanged, which
		// is null on a fresh instance. A count of 3 allocates three slots and reads three macros
		// in turn.
		int BuildingRecordsLength = MessageUtil.ReadInt32(buffer);
		if(BuildingRecordsLength >= 0) {
			BuildingRecords = new RecordBuildingInfoMacro[BuildingRecordsLength];
			for(int BuildingRecordsIndex = 0; BuildingRecordsIndex < BuildingRecords.Length; ++BuildingRecordsIndex) {
				BuildingRecords[BuildingRecordsIndex] = (RecordBuildingInfoMacro)MessageUtil.ReadMacro(buffer);
			}
		}
		// The remaining arrays use the same count-then-items pattern, each count read only after
		// the previous block's items have been consumed.
		int ResourceProducingRecordsLength = MessageUtil.ReadInt32(buffer);
		if(ResourceProducingRecordsLength >= 0) {
			ResourceProducingRecords = new RecordResourceProducingMacro[ResourceProducingRecordsLength];
			for(int ResourceProducingRecordsIndex = 0; ResourceProducingRecordsIndex < ResourceProducingRecords.Length; ++ResourceProducingRecordsIndex) {
				ResourceProducingRecords[ResourceProducingRecordsIndex] = (RecordResourceProducingMacro)MessageUtil.ReadMacro(buffer);
			}
		}
		int TroopProducingRecordsLength = MessageUtil.ReadInt32(buffer);
		if(TroopProducingRecordsLength >= 0) {
			TroopProducingRecords = new RecordTroopProducingMacro[TroopProducingRecordsLength];
			for(int TroopProducingRecordsIndex = 0; TroopProducingRecordsIndex < TroopProducingRecords.Length; ++TroopProducingRecordsIndex) {
				TroopProducingRecords[TroopProducingRecordsIndex] = (RecordTroopProducingMacro)MessageUtil.ReadMacro(buffer);
			}
		}
		int TroopProducedRecordsLength = MessageUtil.ReadInt32(buffer);
		if(TroopProducedRecordsLength >= 0) {
			TroopProducedRecords = new RecordTroopProducedMacro[TroopProducedRecordsLength];
			for(int TroopProducedRecordsIndex = 0; TroopProducedRecordsIndex < TroopProducedRecords.Length; ++TroopProducedRecordsIndex) {
				TroopProducedRecords[TroopProducedRecordsIndex] = (RecordTroopProducedMacro)MessageUtil.ReadMacro(buffer);
			}
		}
		TroopTechnologyRecord = (RecordTroopTechnologyMacro)MessageUtil.ReadMacro(buffer); 
		int SundryRecordLength = MessageUtil.ReadInt32(buffer);
		if(SundryRecordLength >= 0) {
			SundryRecord = new RecordSundryMacro[SundryRecordLength];
			for(int SundryRecordIndex = 0; SundryRecordIndex < SundryRecord.Length; ++SundryRecordIndex) {
				SundryRecord[SundryRecordIndex] = (RecordSundryMacro)MessageUtil.ReadMacro(buffer);
			}
		}
		// AllianceTroop is the last block in the stream; nothing is read after its items.
		int AllianceTroopLength = MessageUtil.ReadInt32(buffer);
		if(AllianceTroopLength >= 0) {
			AllianceTroop = new AllianceTroopMacro[AllianceTroopLength];
			for(int AllianceTroopIndex = 0; AllianceTroopIndex < AllianceTroop.Length; ++AllianceTroopIndex) {
				AllianceTroop[AllianceTroopIndex] = (AllianceTroopMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj)
	{
		// Any obj that is null or not a GcGetPlayerDetails returns false here, before the
		// EqualsBuilder result is used.
		GcGetPlayerDetails o = obj as GcGetPlayerDetails;
		if(o == null) return false;
		return new EqualsBuilder().IsEquals;
	}

	public override int GetHashCode()
	{
		return new HashCodeBuilder().HashCode;
	}

	public override String ToString()
	{
		// Produces "GcGetPlayerDetails [Uid = …, PlayerName = …, …]" with the properties in wire
		// order, separated by ", ". A null property appends nothing after its label.
		StringBuilder sb = new StringBuilder();
		sb.Append("GcGetPlayerDetails [");
		sb.Append("Uid = ");
		sb.Append(Uid);
		sb.Append(", ");
		sb.Append("PlayerName = ");
		sb.Append(PlayerName);
		sb.Append(", ");
		sb.Append("PlayerLevel = ");
		sb.Append(PlayerLevel);
		sb.Append(", ");
		sb.Append("PlayerTitle = ");
		sb.Append(PlayerTitle);
		sb.Append(", ");
		sb.Append("PlayerFame = ");
		sb.Append(PlayerFame);
		sb.Append(", ");
		sb.Append("RoleRecord = ");
		sb.Append(RoleRecord);
		sb.Append(", ");
		sb.Append("BuildingRecords = ");
		sb.Append(BuildingRecords);
		sb.Append(", ");
		sb.Append("ResourceProducingRecords = ");
		sb.Append(ResourceProducingRecords);
		sb.Append(", ");
		sb.Append("TroopProducingRecords = ");
		sb.Append(TroopProducingRecords);
		sb.Append(", ");
		sb.Append("TroopProducedRecords = ");
		sb.Append(TroopProducedRecords);
		sb.Append(", ");
		sb.Append("TroopTechnologyRecord = ");
		sb.Append(TroopTechnologyRecord);
		sb.Append(", ");
		sb.Append("SundryRecord = ");
		sb.Append(SundryRecord);
		sb.Append(", ");
		sb.Append("AllianceTroop = ");
		sb.Append(AllianceTroop);
		sb.Append("]");
		return sb.ToString();
	}

}
}
