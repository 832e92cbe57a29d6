/*
 * Wraps a single string with a change flag, a cached macro for `GetMacro`, and a `RefeshFromMacro`
 * that loads the text without raising flags. The constructor hooks this record type's send handler
 * from the shared encoder.
 */
using Message;
using UnityEngine;

namespace Record
{
public class RecordStringValue  : RecordBase
{
	public enum FieldId {
		version = 0,
		str = 1,
		fieldCount = 2,
	}
	public short version;
	private string str;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordStringValueMacro _myMacro = null;

	public RecordStringValue()
	{
		version = 1;
		SetFieldNotChanged();
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordStringValue;
	}
	
	public string Str
	{
		get { return str; }
		// C# string `!=` compares text, so assigning an equal string held in another instance
		// raises no flag. A change from null to an empty string does raise one.
		set { if(str != value)  {IsFieldChanged[(int)FieldId.str] = true; isChanged = true;}str = value; }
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
		// The macro is built once and after that only its `Str` is refreshed.
		if (_myMacro == null) {
			_myMacro = new RecordStringValueMacro(str);
		}
		else {
			_myMacro.Str = str;
		}

		return _myMacro;
	}

	public void RefeshFromMacro(AbstractMacro macro)
	{
		SetFieldNotChanged();
		str = ((RecordStringValueMacro)macro).Str;
	}

	public override RecordType recordType {
		get { return RecordType.RecordStringValue; }
	}
 
}

}
