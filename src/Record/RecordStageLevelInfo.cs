/*
 * Holds per-stage state as ints, bytes and floats, each with a change flag in the `FieldId` order.
 * Its constructor assigns no send callback, and it has no `RefeshFromMacro`. The only conversion
 * is one way, through `GetMacro`, which maps the byte fields to bools.
 */
using Message;
using UnityEngine;

namespace Record
{
public class RecordStageLevelInfo  : RecordBase
{
	public enum FieldId {
		version = 0,
		uid = 1,
		starNumber = 2,
		isFinish = 3,
		gold = 4,
		mana = 5,
		isPlay = 6,
		isGetEquip = 7,
		fieldCount = 8,
	}
	public short version;
	/// <summary>
	/// This private `uid` hides the base class's `uid` inside this class. The `Uid` property and
	/// `GetMacro` both read and write this field.
	/// </summary>
	private int uid;
	private int starNumber;
	private byte isFinish;
	private float gold;
	private float mana;
	private byte isPlay;
	private int isGetEquip;
	/// <summary>
	/// Has eight slots, one per `FieldId` below `fieldCount`, including one for `uid`.
	/// </summary>
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordStageLevelInfoMacro _myMacro = null;

	public RecordStageLevelInfo()
	{
		version = 1;
		SetFieldNotChanged();
	}
	
	public int Uid
	{
		get { return uid; }
		set { if(uid != value)  {IsFieldChanged[(int)FieldId.uid] = true; isChanged = true;}uid = value; }
	}
 
	public int StarNumber
	{
		get { return starNumber; }
		set { if(starNumber != value)  {IsFieldChanged[(int)FieldId.starNumber] = true; isChanged = true;}starNumber = value; }
	}
 
	public byte IsFinish
	{
		get { return isFinish; }
		set { if(isFinish != value)  {IsFieldChanged[(int)FieldId.isFinish] = true; isChanged = true;}isFinish = value; }
	}
 
	public float Gold
	{
		get { return gold; }
		// The epsilon window is effectively an exact comparison for all but near-zero values, so
		// any real difference in gold is flagged.
		set { if(!(gold>=value-float.Epsilon&&gold<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.gold] = true; isChanged = true;}gold = value; }
	}
	public float Mana
	{
		get { return mana; }
		set { if(!(mana>=value-float.Epsilon&&mana<=value+float.Epsilon))  {IsFieldChanged[(int)FieldId.mana] = true; isChanged = true;}mana = value; }
	}
	public byte IsPlay
	{
		get { return isPlay; }
		set { if(isPlay != value)  {IsFieldChanged[(int)FieldId.isPlay] = true; isChanged = true;}isPlay = value; }
	}
 
	public int IsGetEquip
	{
		get { return isGetEquip; }
		set { if(isGetEquip != value)  {IsFieldChanged[(int)FieldId.isGetEquip] = true; isChanged = true;}isGetEquip = value; }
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
			// Unlike the sibling records, the cached macro is built empty and then all seven
			// fields are copied on every call.
			_myMacro = new RecordStageLevelInfoMacro();
		}
		_myMacro.StarNumber = StarNumber;
		// Any nonzero byte maps to true; for example, an `IsFinish` of 2 gives true.
		_myMacro.IsFinish  = (IsFinish == 0 ? false : true);
		_myMacro.IsPlay = (IsPlay == 0 ? false : true);
		_myMacro.Gold = Gold;
		_myMacro.Mana = Mana;
		_myMacro.Uid = Uid;
		// `IsGetEquip` stays an int here and is not turned into a bool.
		_myMacro.IsGetEquip=IsGetEquip;
		return _myMacro;
	}

	public override RecordType recordType {
		get { return RecordType.RecordStageLevelInfo; }
	}
 
}

}
