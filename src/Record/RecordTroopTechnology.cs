/*
 * Holds an upgrade state (the troop type being upgraded, the remaining time and the last check
 * time) plus a list of `RecordTroopInfo` children. Scalar setters flag themselves, while list
 * edits need `SetTroopInfoListChanged`. `GetMacro` gathers each child's cached macro into an array
 * inside one cached macro. `RefeshFromMacro` rebuilds the scalars and children from a macro. Flag
 * resets cascade to the children.
 */
using Message;
using System.Collections.Generic;
using UnityEngine;

namespace Record
{
public class RecordTroopTechnology  : RecordBase
{
	public enum FieldId {
		version = 0,
		upgradingTroopType = 1,
		leftTime = 2,
		lastCheckedTime = 3,
		troopInfoList = 4,
		fieldCount = 5,
	}
	public short version;
	private int upgradingTroopType;
	private int leftTime;
	private long lastCheckedTime;
	/// <summary>
	/// Public list; its contents can change without raising any flag.
	/// </summary>
	public List<RecordTroopInfo> troopInfoList = new List<RecordTroopInfo>();
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordTroopTechnologyMacro _myMacro = null;
	/// <summary>
	/// Scratch list that is cleared and refilled on every `GetMacro` call.
	/// </summary>
	private List<RecordTroopInfoMacro> troopInfoListMacroList = new List<RecordTroopInfoMacro>();

	public RecordTroopTechnology()
	{
		version = 1;
		SetFieldNotChanged();
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordTroopTechnology;
	}
	
	public int UpgradingTroopType
	{
		get { return upgradingTroopType; }
		set { if(upgradingTroopType != value)  {IsFieldChanged[(int)FieldId.upgradingTroopType] = true; isChanged = true;}upgradingTroopType = value; }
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

	
	/// <summary>
	/// Raise this after adding, removing or replacing entries in `troopInfoList`.
	/// </summary>
	public void SetTroopInfoListChanged()
	{
		IsFieldChanged[(int)FieldId.troopInfoList] = true;
		isChanged = true;
	}
	
	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;

		changedType = MsgDataChangedType.unknown;
		// Each child's own flags are cleared too.
		foreach(RecordTroopInfo item in troopInfoList) {
			item.SetFieldNotChanged();
		}
	}

	public override AbstractMacro GetMacro() {
		troopInfoListMacroList.Clear();
		foreach(RecordTroopInfo item in troopInfoList) {
			// Each child's `GetMacro` returns its own cached macro, so those instances are shared
			// with the array.
			troopInfoListMacroList.Add((RecordTroopInfoMacro)(item.GetMacro()));
		}

		if (_myMacro == null) {
			// This macro is built without a `uid`, unlike the other list-holding records.
			_myMacro = new RecordTroopTechnologyMacro(upgradingTroopType,leftTime,lastCheckedTime,troopInfoListMacroList.ToArray()); 
		}
		else {
			_myMacro.UpgradingTroopType = upgradingTroopType;
			_myMacro.LeftTime = leftTime;
			_myMacro.LastCheckedTime = lastCheckedTime;
			_myMacro.TroopInfoList = troopInfoListMacroList.ToArray();
		}

		return _myMacro;
	}

	/// <summary>
	/// Loads the three scalars and the children but not `uid`, which this macro does not carry
	/// here.
	/// </summary>
	public void RefeshFromMacro(AbstractMacro macro)
	{
		SetFieldNotChanged();
		upgradingTroopType = ((RecordTroopTechnologyMacro)macro).UpgradingTroopType;
		leftTime = ((RecordTroopTechnologyMacro)macro).LeftTime;
		lastCheckedTime = ((RecordTroopTechnologyMacro)macro).LastCheckedTime;
		troopInfoList.Clear();
		// A null `TroopInfoList` leaves the list empty.
		if (((RecordTroopTechnologyMacro)macro).TroopInfoList != null) {
			foreach(RecordTroopInfoMacro item in ((RecordTroopTechnologyMacro)macro).TroopInfoList) {
				// Each new child hooks its send handler in its constructor, then loads its type
				// and level with cleared flags.
				RecordTroopInfo tmpRecord = new RecordTroopInfo();
				tmpRecord.RefeshFromMacro(item);
				troopInfoList.Add(tmpRecord);
			}
		}
	}

	public override RecordType recordType {
		get { return RecordType.RecordTroopTechnology; }
	}
 
}

}
