/*
 * Tracks a timestamp and two float amounts, flagging each field and the base `isChanged` flag when
 * a setter gets a new value. `GetMacro` fills one cached macro from the current fields.
 * `RefeshFromMacro` does the reverse and leaves all flags cleared.
 */
using Message;
using UnityEngine;

namespace Record
{
public class RecordResourceProducing  : RecordBase
{
	public enum FieldId {
		version = 0,
		lastCheckedTime = 1,
		gold = 2,
		energy = 3,
		fieldCount = 4,
	}
	public short version;
	private long lastCheckedTime;
	private float gold;
	private float energy;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	/// <summary>
	/// Created on the first `GetMacro` call and reused after that.
	/// </summary>
	private RecordResourceProducingMacro _myMacro = null;

	public RecordResourceProducing()
	{
		version = 1;
		SetFieldNotChanged();
		// Construction reads the encoder from `MapChangesetCollection.Instance()`, so that object
		// must be reachable before any instance is built.
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordResourceProducing;
	}
	
	public long LastCheckedTime
	{
		get { return lastCheckedTime; }
		set { if(lastCheckedTime != value)  {IsFieldChanged[(int)FieldId.lastCheckedTime] = true; isChanged = true;}lastCheckedTime = value; }
	}
 
	public float Gold
	{
		get { return gold; }
		// `float.Epsilon` is the smallest positive float, so for a value such as 5f the window
		// rounds to 5f itself. Only an equal value, such as 5f again, counts as unchanged; 5.0001f
		// is flagged.
		set { if(!(gold>=value-float.Epsilon&&gold<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.gold] = true; isChanged = true;}gold = value; }
	}
	public float Energy
	{
		get { return energy; }
		set { if(!(energy>=value-float.Epsilon&&energy<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.energy] = true; isChanged = true;}energy = value; }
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
			// `uid` is passed only when the macro is created; the else branch refreshes the three
			// data fields and leaves the macro's Uid as first set.
			_myMacro = new RecordResourceProducingMacro(uid,lastCheckedTime,gold,energy);
		}
		else {
			_myMacro.LastCheckedTime = lastCheckedTime;
			_myMacro.Gold = gold;
			_myMacro.Energy = energy;
		}

		return _myMacro;
	}

	public void RefeshFromMacro(AbstractMacro macro)
	{
		// Flags are cleared before the backing fields are assigned directly, so loaded values do
		// not count as local changes.
		SetFieldNotChanged();
		uid = ((RecordResourceProducingMacro)macro).Uid;
		lastCheckedTime = ((RecordResourceProducingMacro)macro).LastCheckedTime;
		gold = ((RecordResourceProducingMacro)macro).Gold;
		energy = ((RecordResourceProducingMacro)macro).Energy;
	}

	public override RecordType recordType {
		get { return RecordType.RecordResourceProducing; }
	}
 
}

}
