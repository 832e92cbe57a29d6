/*
 * Tracks a production state: two lists of `RecordIntValue` children, a producing flag stored as a
 * byte, a remaining time, a check timestamp and a soldier type. Scalar setters raise per-field
 * flags. List edits must be flagged by hand through `SetProducingQueueChanged` or
 * `SetProducingNumChanged`. `GetMacro` builds one cached macro from the children's macros and the
 * scalars. `RefeshFromMacro` rebuilds the lists from a macro and maps its bool back to the byte.
 * `SetFieldNotChanged` cascades to every child.
 */
using Message;
using System.Collections.Generic;
using UnityEngine;

namespace Record
{
public class RecordTroopProducing  : RecordBase
{
	public enum FieldId {
		version = 0,
		producingQueue = 1,
		producingNum = 2,
		isProducing = 3,
		leftTime = 4,
		lastCheckedTime = 5,
		producingSoldierType = 6,
		fieldCount = 7,
	}
	public short version;
	/// <summary>
	/// Public lists; changing their contents does not touch `IsFieldChanged`.
	/// </summary>
	public List<RecordIntValue> producingQueue = new List<RecordIntValue>();
	public List<RecordIntValue> producingNum = new List<RecordIntValue>();
	/// <summary>
	/// Byte form of the macro's bool; only 1 means true when converting.
	/// </summary>
	private byte isProducing;
	private int leftTime;
	private long lastCheckedTime;
	private int producingSoldierType;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordTroopProducingMacro _myMacro = null;
	private List<RecordIntValueMacro> producingQueueMacroList = new List<RecordIntValueMacro>();
	/// <summary>
	/// Scratch lists reused by `GetMacro` so that each call does not allocate new lists.
	/// </summary>
	private List<RecordIntValueMacro> producingNumMacroList = new List<RecordIntValueMacro>();

	public RecordTroopProducing()
	{
		version = 1;
		SetFieldNotChanged();
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordTroopProducing;
	}
	
	/// <summary>
	/// Call this after any edit to `producingQueue`; without it the change is not flagged.
	/// </summary>
	public void SetProducingQueueChanged()
	{
		IsFieldChanged[(int)FieldId.producingQueue] = true;
		isChanged = true;
	}
	/// <summary>
	/// Same rule for `producingNum`.
	/// </summary>
	public void SetProducingNumChanged()
	{
		IsFieldChanged[(int)FieldId.producingNum] = true;
		isChanged = true;
	}
 
	public byte IsProducing
	{
		get { return isProducing; }
		set { if(isProducing != value)  {IsFieldChanged[(int)FieldId.isProducing] = true; isChanged = true;}isProducing = value; }
	}
 
	public int LeftTime
	{
		get { return leftTime; }
		set { if(leftTime != value)  {IsFieldChanged[(int)FieldId.leftTime] = true; isChanged = true;}leftTime = value; }
	}
 
	public long LastCheckedTime
	{
		get { return lastCheckedTime; }
		set { if(lastCheckedTime != value)  {IsFieldChanged[(int)FieldId.lastCheckedTime] = true; isChanged = true;}lastCheckedTime = value; }
	}
 
	public int ProducingSoldierType
	{
		get { return producingSoldierType; }
		set { if(producingSoldierType != value)  {IsFieldChanged[(int)FieldId.producingSoldierType] = true; isChanged = true;}producingSoldierType = value; }
	}

	

	/// <summary>
	/// Clears this record's flags and then each child's, so nothing nested stays marked as changed.
	/// </summary>
	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;

		changedType = MsgDataChangedType.unknown;
		foreach(RecordIntValue item in producingQueue) {
			item.SetFieldNotChanged();
		}
		foreach(RecordIntValue item in producingNum) {
			item.SetFieldNotChanged();
		}
	}

	/// <summary>
	/// Both macro arrays are rebuilt from the current children on every call, before the cached
	/// macro is created or updated.
	/// </summary>
	public override AbstractMacro GetMacro() {
		producingQueueMacroList.Clear();
		foreach(RecordIntValue item in producingQueue) {
			producingQueueMacroList.Add((RecordIntValueMacro)(item.GetMacro()));
		}
		producingNumMacroList.Clear();
		foreach(RecordIntValue item in producingNum) {
			producingNumMacroList.Add((RecordIntValueMacro)(item.GetMacro()));
		}

		if (_myMacro == null) {
			// Only a byte equal to 1 becomes true; for example, `isProducing` of 2 gives false,
			// unlike the nonzero test in `RecordStageLevelInfo`.
			_myMacro = new RecordTroopProducingMacro(uid,producingQueueMacroList.ToArray(),producingNumMacroList.ToArray(),isProducing == 1,leftTime,lastCheckedTime,producingSoldierType); 
		}
		else {
			// `ToArray` hands the macro fresh arrays that are independent of the reused scratch
			// lists.
			_myMacro.ProducingQueue = producingQueueMacroList.ToArray();
			_myMacro.ProducingNum = producingNumMacroList.ToArray();
			_myMacro.IsProducing = isProducing == 1;
			_myMacro.LeftTime = leftTime;
			_myMacro.LastCheckedTime = lastCheckedTime;
			_myMacro.ProducingSoldierType = producingSoldierType;
		}

		return _myMacro;
	}

	public void RefeshFromMacro(AbstractMacro macro)
	{
		// Resets the flags on the current children before discarding them, then loads `uid`, both
		// lists and the scalars.
		SetFieldNotChanged();
		uid = ((RecordTroopProducingMacro)macro).Uid;
		producingQueue.Clear();
		// A null array leaves the list empty rather than failing.
		if (((RecordTroopProducingMacro)macro).ProducingQueue != null) {
			foreach(RecordIntValueMacro item in ((RecordTroopProducingMacro)macro).ProducingQueue) {
				RecordIntValue tmpRecord = new RecordIntValue();
				tmpRecord.RefeshFromMacro(item);
				producingQueue.Add(tmpRecord);
			}
		}
		producingNum.Clear();
		if (((RecordTroopProducingMacro)macro).ProducingNum != null) {
			foreach(RecordIntValueMacro item in ((RecordTroopProducingMacro)macro).ProducingNum) {
				RecordIntValue tmpRecord = new RecordIntValue();
				tmpRecord.RefeshFromMacro(item);
				producingNum.Add(tmpRecord);
			}
		}
		// Maps true to 1 and false to 0, which round-trips with the `== 1` test in `GetMacro`.
		isProducing = (byte)(((RecordTroopProducingMacro)macro).IsProducing ? 1 : 0);
		leftTime = ((RecordTroopProducingMacro)macro).LeftTime;
		lastCheckedTime = ((RecordTroopProducingMacro)macro).LastCheckedTime;
		producingSoldierType = ((RecordTroopProducingMacro)macro).ProducingSoldierType;
	}

	public override RecordType recordType {
		get { return RecordType.RecordTroopProducing; }
	}
 
}

}
