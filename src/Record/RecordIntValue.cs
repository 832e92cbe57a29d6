/*
 * Holds one int value plus a version, with per-field change flags and the base `isChanged` flag
 * raised by the `Value` setter and cleared by `SetFieldNotChanged`. `GetMacro` and
 * `RefeshFromMacro` convert to and from a cached `RecordIntValueMacro`. `Write` and `Read` use a
 * binary layout: a total length, then entries of field id byte, declared payload length and
 * payload. `Read` reads the value entry and skips any other id by its declared length, so the
 * version entry is consumed but never stored.
 */
using Message;
using System.IO;
using UnityEngine;

namespace Record
{
public class RecordIntValue  : RecordBase
{
	public enum FieldId {
		version = 0,
		value = 1,
		fieldCount = 2,
	}
	public short version;
	private int value;
	/// <summary>
	/// Indexed by `FieldId`; `fieldCount` sizes the array so every real field has one slot.
	/// </summary>
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];
	private RecordIntValueMacro _myMacro = null;

	public RecordIntValue()
	{
		version = 1;
		SetFieldNotChanged();
		onSendChangedMessage = MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordIntValue;
	}
	
	public int Value
	{
		get { return value; }
		// The flag is raised only when the value differs, but the assignment always runs.
		set { if(this.value != value)  {IsFieldChanged[(int)FieldId.value] = true; isChanged = true;}this.value = value; }
	}

	

	public override void SetFieldNotChanged()
	{
		for (int i = 0;i <IsFieldChanged.Length; ++i) {
			IsFieldChanged[i] = false;
		}
		isChanged = false;
		changedType = MsgDataChangedType.unknown;
	}

	/// <summary>
	/// Returns the same macro instance on every call, so a caller holding an earlier result sees it
	/// updated by later calls.
	/// </summary>
	public override AbstractMacro GetMacro() {
		if (_myMacro == null) {
			_myMacro = new RecordIntValueMacro(value);
		}
		else {
			_myMacro.Value = value;
		}

		return _myMacro;
	}

	public void RefeshFromMacro(AbstractMacro macro)
	{
		SetFieldNotChanged();
		// Assigns the backing field directly, so loading from a macro leaves every change flag
		// cleared.
		value = ((RecordIntValueMacro)macro).Value;
	}

	public override RecordType recordType {
		get { return RecordType.RecordIntValue; }
	}

	public virtual void Serialize(MemoryStream stream)
	{
		Write(stream);
	}

	public virtual void DeSerialize(MemoryStream stream)
	{
		Read(stream);
	}

	public void Write(MemoryStream stream)
	{
		// The prefix is 16: 1+4+2 for the version entry plus 1+4+4 for the value entry.
		RecordHelper.WriteInt(stream, GetLocalRmsDatLen());


		RecordHelper.WriteByte(stream, (byte)FieldId.version);
		RecordHelper.WriteInt(stream, 2);
		RecordHelper.WriteShort(stream, version);

		RecordHelper.WriteByte(stream, (byte)FieldId.value);
		RecordHelper.WriteInt(stream, 4);
		RecordHelper.WriteInt32(stream, value);
		
	}
	
	public void Read(MemoryStream stream) {
		int dataLen = RecordHelper.ReadInt(stream);

		int readLen = 0;
 		// `readLen` counts 5 header bytes plus the declared payload per entry; with the prefix 16,
 		// two entries finish the loop.
 		while (readLen < dataLen)
		{
			sbyte fieldId = (sbyte)RecordHelper.ReadByte(stream);
			readLen += 1;
			
			int datalen = RecordHelper.ReadInt(stream);
			readLen += 4;

			switch (fieldId)
			{

			case (sbyte)FieldId.value:
			{
				value = RecordHelper.ReadInt32(stream);
				break;
			}
 
			default:
				for (int i = 0; i < datalen; ++i) {
					RecordHelper.ReadByte(stream);
				}
				break;
			}
			
			readLen += datalen;
		}
	}
	
	public int GetLocalRmsDatLen()
	{
		int length = 16;
		return length;
	}
}

}
