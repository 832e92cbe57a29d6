/*
 * Describes a map object by type, an x/z position and three removal timestamps, with a change flag
 * per field. `GetMacro` copies the fields into one cached macro. `RefeshFromMacro` loads them
 * back, `uid` included, and leaves every flag cleared. The constructor hooks this record type's
 * send handler from the shared encoder.
 */
using Message;
using UnityEngine;

namespace Record
{
public class RecordSundry  : RecordBase
{
	public enum FieldId {
		version = 0,
		sundryType = 1,
		position_x = 2,
		position_z = 3,
		removeNowTime = 4,
		removeStartTime = 5,
		removeEndTime = 6,
		fieldCount = 7,
	}
	public short version;
	private int sundryType;
	private float position_x;
	private float position_z;
	private long removeNowTime;
	private long removeStartTime;
	private long removeEndTime;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	/// <summary>
	/// Reused across `GetMacro` calls once created.
	/// </summary>
	private RecordSundryMacro _myMacro = null;

	public RecordSundry()
	{
		version = 1;
		SetFieldNotChanged();
		// Construction depends on `MapChangesetCollection.Instance()` to provide the encoder.
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordSundry;
	}
	
	public int SundryType
	{
		get { return sundryType; }
		// Equal values leave the flags untouched; any other value sets both this field's flag and
		// `isChanged`.
		set { if(sundryType != value)  {IsFieldChanged[(int)FieldId.sundryType] = true; isChanged = true;}sundryType = value; }
	}
	public float Position_x
	{
		get { return position_x; }
		// The float tolerance is `float.Epsilon`, so for coordinates such as 12.5f only an exactly
		// equal value counts as unchanged.
		set { if(!(position_x>=value-float.Epsilon&&position_x<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.position_x] = true; isChanged = true;}position_x = value; }
	}
	public float Position_z
	{
		get { return position_z; }
		// Same rule as `Position_x`; each coordinate has its own flag slot.
		set { if(!(position_z>=value-float.Epsilon&&position_z<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.position_z] = true; isChanged = true;}position_z = value; }
	}
 
	public long RemoveNowTime
	{
		get { return removeNowTime; }
		set { if(removeNowTime != value)  {IsFieldChanged[(int)FieldId.removeNowTime] = true; isChanged = true;}removeNowTime = value; }
	}
 
	public long RemoveStartTime
	{
		get { return removeStartTime; }
		set { if(removeStartTime != value)  {IsFieldChanged[(int)FieldId.removeStartTime] = true; isChanged = true;}removeStartTime = value; }
	}
 
	public long RemoveEndTime
	{
		get { return removeEndTime; }
		set { if(removeEndTime != value)  {IsFieldChanged[(int)FieldId.removeEndTime] = true; isChanged = true;}removeEndTime = value; }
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
			// `uid` goes into the macro only on creation; later calls refresh the six data fields
			// and not Uid.
			_myMacro = new RecordSundryMacro(uid,sundryType,position_x,position_z,removeNowTime,removeStartTime,removeEndTime);
		}
		else {
			_myMacro.SundryType = sundryType;
			_myMacro.Position_x = position_x;
			_myMacro.Position_z = position_z;
			_myMacro.RemoveNowTime = removeNowTime;
			_myMacro.RemoveStartTime = removeStartTime;
			_myMacro.RemoveEndTime = removeEndTime;
		}

		return _myMacro;
	}

	/// <summary>
	/// Flags are cleared first, and then the backing fields are written directly, so no setter
	/// logic runs and the record ends in the unchanged state.
	/// </summary>
	public void RefeshFromMacro(AbstractMacro macro)
	{
		SetFieldNotChanged();
		// `uid` is restored from the macro as well, which `GetMacro` only sends the first time.
		uid = ((RecordSundryMacro)macro).Uid;
		sundryType = ((RecordSundryMacro)macro).SundryType;
		position_x = ((RecordSundryMacro)macro).Position_x;
		position_z = ((RecordSundryMacro)macro).Position_z;
		removeNowTime = ((RecordSundryMacro)macro).RemoveNowTime;
		removeStartTime = ((RecordSundryMacro)macro).RemoveStartTime;
		removeEndTime = ((RecordSundryMacro)macro).RemoveEndTime;
	}

	public override RecordType recordType {
		get { return RecordType.RecordSundry; }
	}
 
}

}
