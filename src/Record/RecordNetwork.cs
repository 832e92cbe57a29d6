/*
 * Stores one long field with its own change flag and the shared `isChanged` flag. Unlike the other
 * records in this group, its constructor assigns no send callback, and it has no macro conversion.
 */
using Message;
using UnityEngine;

namespace Record
{
public class RecordNetwork  : RecordBase
{
	public enum FieldId {
		version = 0,
		lastRequistClanDonateTime = 1,
		fieldCount = 2,
	}
	public short version;
	private long lastRequistClanDonateTime;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];

	public RecordNetwork()
	{
		version = 1;
		SetFieldNotChanged();
	}
	
	public long LastRequistClanDonateTime
	{
		get { return lastRequistClanDonateTime; }
		// Flags the field only when the new value differs; setting an equal value leaves both
		// flags as they were.
		set { if(lastRequistClanDonateTime != value)  {IsFieldChanged[(int)FieldId.lastRequistClanDonateTime] = true; isChanged = true;}lastRequistClanDonateTime = value; }
	}
 

	

	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
	}

	public override RecordType recordType {
		get { return RecordType.RecordNetwork; }
	}
 
}

}
