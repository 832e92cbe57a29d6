/*
 * Holds the last chat and event message times for the current player and saves them through RMS
 * whenever either one is set. Because its subfix is the player id, the record is kept per player.
 * The two times are written as longs, chat first.
 */
using System.IO;

/// <summary>
/// 事件与邮件数据
/// </summary>
internal class MailAndEventData : IRecordData
{

	private long _lastChatMessageTime;
	private long _lastEventMessageTime;

	public long LastChatMessageTime
	{
		get	{ return _lastChatMessageTime; }
		set	{ _lastChatMessageTime = value; SaveRecord(); }
	}

	public long LastEventMessageTime
	{
		get	{ return _lastEventMessageTime; }
		set	{ _lastEventMessageTime = value; SaveRecord(); }
	}

	#region Implementation of IRecordData

	public RecordDataType GetRecordDataType()
	{
		return RecordDataType.MailEvent;
	}
	
	public short GetRecordVersion()
	{
		return 1;
	}

	public string GetDataSubfix()
	{
		return MapDataCollection.PlayerId.ToString();
	}
	
	public void WriteToStream(MemoryStream stream)
	{
		RecordHelper.WriteLong(stream, _lastChatMessageTime);
		RecordHelper.WriteLong(stream, _lastEventMessageTime);
	}

	public void ReadFromStream(MemoryStream stream)
	{
		_lastChatMessageTime = RecordHelper.ReadLong(stream);
		_lastEventMessageTime = RecordHelper.ReadLong(stream);
	}

	#endregion

	public void SaveRecord()
	{
		RMS.Instance.SaveRecord(this);
	}
}
