/*
 * Holds one saved flag of the scripted events, records each change in IsFieldChanged and
 * isChanged, and writes it in the tagged layout that Read walks field by field.
 */
using System.IO;
using Message;

namespace Record
{
/// <summary>
/// Local state of the scripted events kept in the save: whether the stage barrier has been
/// created (1) in the home base. Same tagged layout as the other records.
/// </summary>
public class EventDataLocal : RecordBase
{
	public enum FieldId {
		version = 0,
		createdBarrier = 1,
		fieldCount = 2,
	}
	public short version;
	private byte createdBarrier;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];

	public EventDataLocal()
	{
		version = 1;
		SetFieldNotChanged();
	}

	public byte CreatedBarrier
	{
		get { return createdBarrier; }
		// The change flags are set only when the value differs, so assigning the same byte leaves
		// the record unchanged.
		set { if(createdBarrier != value)  {IsFieldChanged[(int)FieldId.createdBarrier] = true; isChanged = true;}createdBarrier = value; }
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
		get { return RecordType.EventDataLocal; }
	}

	public void Write(MemoryStream stream)
	{
		// (1+4+2) + (1+4+1) = 13 bytes follow the total.
		RecordHelper.WriteInt(stream, 13);
		RecordHelper.WriteByte(stream, (byte)FieldId.version);
		RecordHelper.WriteInt(stream, 2);
		RecordHelper.WriteShort(stream, version);
		RecordHelper.WriteByte(stream, (byte)FieldId.createdBarrier);
		RecordHelper.WriteInt(stream, 1);
		RecordHelper.WriteByte(stream, createdBarrier);
	}

	public void Read(MemoryStream stream)
	{
		int dataLen = RecordHelper.ReadInt(stream);
		int readLen = 0;
		while (readLen < dataLen)
		{
			byte fieldId = RecordHelper.ReadByte(stream);
			int size = RecordHelper.ReadInt(stream);
			// Each field costs a 5-byte header (1-byte id, 4-byte size) plus its size; for the
			// body Write produces, 7 + 6 = 13 ends the loop.
			readLen += 5 + size;
			if (fieldId == (byte)FieldId.createdBarrier)
			{
				createdBarrier = RecordHelper.ReadByte(stream);
			}
			else
			{
				// Every field other than createdBarrier, version included, is skipped by its size.
				stream.Seek(size, SeekOrigin.Current);
			}
		}
		// A record freshly read counts as unchanged.
		SetFieldNotChanged();
	}
}

}
