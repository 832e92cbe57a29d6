/*
 * Keeps two lists of `RecordIntValue` children. Edits to the lists themselves are not detected, so
 * callers must call the matching `Set...Changed` method. `GetMacro` rebuilds both macro arrays
 * from each child's own cached macro. `RefeshFromMacro` replaces both lists with new children
 * built from the macro's arrays. `SetFieldNotChanged` clears flags on this record and on every
 * child.
 */
using Message;
using System.Collections.Generic;
using UnityEngine;

namespace Record
{
public class RecordTroopProduced  : RecordBase
{
	public enum FieldId {
		version = 0,
		troopTypeList = 1,
		troopNumList = 2,
		fieldCount = 3,
	}
	public short version;
	/// <summary>
	/// Public and mutable; `Add` or `Remove` on these lists sets no flag by itself.
	/// </summary>
	public List<RecordIntValue> troopTypeList = new List<RecordIntValue>();
	public List<RecordIntValue> troopNumList = new List<RecordIntValue>();
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordTroopProducedMacro _myMacro = null;
	/// <summary>
	/// Scratch lists reused by `GetMacro`; they are cleared on each call and copied out with
	/// `ToArray`.
	/// </summary>
	private List<RecordIntValueMacro> troopTypeListMacroList = new List<RecordIntValueMacro>();
	private List<RecordIntValueMacro> troopNumListMacroList = new List<RecordIntValueMacro>();

	public RecordTroopProduced()
	{
		version = 1;
		SetFieldNotChanged();
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordTroopProduced;
	}
	
	/// <summary>
	/// Raise this after editing `troopTypeList`, since list edits are not tracked.
	/// </summary>
	public void SetTroopTypeListChanged()
	{
		IsFieldChanged[(int)FieldId.troopTypeList] = true;
		isChanged = true;
	}
	public void SetTroopNumListChanged()
	{
		IsFieldChanged[(int)FieldId.troopNumList] = true;
		isChanged = true;
	}
	
	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;

		changedType = MsgDataChangedType.unknown;
		// The reset cascades, so each child's own flags are cleared as well.
		foreach(RecordIntValue item in troopTypeList) {
			item.SetFieldNotChanged();
		}
		foreach(RecordIntValue item in troopNumList) {
			item.SetFieldNotChanged();
		}
	}

	public override AbstractMacro GetMacro() {
		troopTypeListMacroList.Clear();
		foreach(RecordIntValue item in troopTypeList) {
			// Each entry is the child's cached macro, so the array shares those instances with the
			// children.
			troopTypeListMacroList.Add((RecordIntValueMacro)(item.GetMacro()));
		}
		troopNumListMacroList.Clear();
		foreach(RecordIntValue item in troopNumList) {
			troopNumListMacroList.Add((RecordIntValueMacro)(item.GetMacro()));
		}

		if (_myMacro == null) {
			// `ToArray` gives the macro its own arrays, so the next call's `Clear` on the scratch
			// lists does not empty them.
			_myMacro = new RecordTroopProducedMacro(uid,troopTypeListMacroList.ToArray(),troopNumListMacroList.ToArray()); 
		}
		else {
			_myMacro.TroopTypeList = troopTypeListMacroList.ToArray();
			_myMacro.TroopNumList = troopNumListMacroList.ToArray();
		}

		return _myMacro;
	}

	public void RefeshFromMacro(AbstractMacro macro)
	{
		// Flags are reset first, then both lists are rebuilt. A null array on the macro leaves the
		// matching list empty; for example, a null `TroopNumList` yields zero counts.
		SetFieldNotChanged();
		uid = ((RecordTroopProducedMacro)macro).Uid;
		troopTypeList.Clear();
		if (((RecordTroopProducedMacro)macro).TroopTypeList != null) {
			foreach(RecordIntValueMacro item in ((RecordTroopProducedMacro)macro).TroopTypeList) {
				// Each new child runs its constructor, which hooks the encoder, and then loads its
				// value with clean flags.
				RecordIntValue tmpRecord = new RecordIntValue();
				tmpRecord.RefeshFromMacro(item);
				troopTypeList.Add(tmpRecord);
			}
		}
		troopNumList.Clear();
		if (((RecordTroopProducedMacro)macro).TroopNumList != null) {
			foreach(RecordIntValueMacro item in ((RecordTroopProducedMacro)macro).TroopNumList) {
				RecordIntValue tmpRecord = new RecordIntValue();
				tmpRecord.RefeshFromMacro(item);
				troopNumList.Add(tmpRecord);
			}
		}
	}

	public override RecordType recordType {
		get { return RecordType.RecordTroopProduced; }
	}
 
}

}
