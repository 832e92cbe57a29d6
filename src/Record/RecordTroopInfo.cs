/*
 * Holds a troop type and level as bytes with change flags. It converts to a cached macro with
 * `GetMacro` and back with `RefeshFromMacro`, which clears the flags. `RecordTroopTechnology`
 * keeps these records in a list and rebuilds them through `RefeshFromMacro`.
 */
using Message;
using UnityEngine;

namespace Record
{
public class RecordTroopInfo  : RecordBase
{
	public enum FieldId {
		version = 0,
		troopType = 1,
		troopLevel = 2,
		fieldCount = 3,
	}
	public short version;
	private byte troopType;
	private byte troopLevel;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordTroopInfoMacro _myMacro = null;

	public RecordTroopInfo()
	{
		version = 1;
		SetFieldNotChanged();
		// Each new instance hooks the encoder's handler, including those created while loading a
		// parent.
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordTroopInfo;
	}
	
	public byte TroopType
	{
		get { return troopType; }
		// Byte comparison; the flag rises only on a different value.
		set { if(troopType != value)  {IsFieldChanged[(int)FieldId.troopType] = true; isChanged = true;}troopType = value; }
	}
 
	public byte TroopLevel
	{
		get { return troopLevel; }
		set { if(troopLevel != value)  {IsFieldChanged[(int)FieldId.troopLevel] = true; isChanged = true;}troopLevel = value; }
	}

	

	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
	}

	public override AbstractMacro GetMacro() {
		if (_myMacro == null) {
			// `uid` is fixed into the macro at creation; later calls update only the type and
			// level.
			_myMacro = new RecordTroopInfoMacro(uid,troopType,troopLevel);
		}
		else {
			_myMacro.TroopType = troopType;
			_myMacro.TroopLevel = troopLevel;
		}

		return _myMacro;
	}

	public void RefeshFromMacro(AbstractMacro macro)
	{
		// Clearing the flags before assigning ensures loaded data is not treated as a pending
		// change.
		SetFieldNotChanged();
		uid = ((RecordTroopInfoMacro)macro).Uid;
		troopType = ((RecordTroopInfoMacro)macro).TroopType;
		troopLevel = ((RecordTroopInfoMacro)macro).TroopLevel;
	}

	public override RecordType recordType {
		get { return RecordType.RecordTroopInfo; }
	}
 
}

}
