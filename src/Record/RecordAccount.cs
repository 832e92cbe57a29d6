using System.IO;
using Message;

namespace Record
{
/// <summary>
/// The account of this device, kept in the local save: the account id (pgid) from the account
/// service, the device token, the account name and whether the account is bound (1) to a login.
/// Write and Read use the tagged layout of the other records: a total length, then per field a
/// one-byte id, a four-byte size and the bytes.
/// </summary>
public class RecordAccount : RecordBase
{
	public enum FieldId {
		version = 0,
		pgid = 1,
		token = 2,
		accountName = 3,
		bindStatus = 4,
		fieldCount = 5,
	}
	public short version;
	private long pgid;
	private string token = string.Empty;
	private string accountName = string.Empty;
	private byte bindStatus;
	public bool[] IsFieldChanged = new bool[(int)FieldId.fieldCount];

	public RecordAccount()
	{
		version = 1;
		SetFieldNotChanged();
	}

	public long Pgid
	{
		get { return pgid; }
		set { if(pgid != value)  {IsFieldChanged[(int)FieldId.pgid] = true; isChanged = true;}pgid = value; }
	}
	public string Token
	{
		get { return token; }
		set { if(token != value)  {IsFieldChanged[(int)FieldId.token] = true; isChanged = true;}token = value; }
	}
	public string AccountName
	{
		get { return accountName; }
		set { if(accountName != value)  {IsFieldChanged[(int)FieldId.accountName] = true; isChanged = true;}accountName = value; }
	}
	public byte BindStatus
	{
		get { return bindStatus; }
		set { if(bindStatus != value)  {IsFieldChanged[(int)FieldId.bindStatus] = true; isChanged = true;}bindStatus = value; }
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
		get { return RecordType.RecordAccount; }
	}

	public void Write(MemoryStream stream)
	{
		MemoryStream fields = new MemoryStream();
		RecordHelper.WriteByte(fields, (byte)FieldId.version);
		RecordHelper.WriteInt(fields, 2);
		RecordHelper.WriteShort(fields, version);
		RecordHelper.WriteByte(fields, (byte)FieldId.pgid);
		RecordHelper.WriteInt(fields, 8);
		RecordHelper.WriteInt64(fields, pgid);
		byte[] tokenBytes = RecordHelper.GetBytes(token);
		RecordHelper.WriteByte(fields, (byte)FieldId.token);
		RecordHelper.WriteInt(fields, 2 + tokenBytes.Length);
		RecordHelper.WriteString(fields, token);
		byte[] nameBytes = RecordHelper.GetBytes(accountName);
		RecordHelper.WriteByte(fields, (byte)FieldId.accountName);
		RecordHelper.WriteInt(fields, 2 + nameBytes.Length);
		RecordHelper.WriteString(fields, accountName);
		RecordHelper.WriteByte(fields, (byte)FieldId.bindStatus);
		RecordHelper.WriteInt(fields, 1);
		RecordHelper.WriteByte(fields, bindStatus);

		byte[] body = fields.ToArray();
		RecordHelper.WriteInt(stream, body.Length);
		stream.Write(body, 0, body.Length);
	}

	/// <summary>
	/// Unknown field ids are skipped by their size, so a save written by a later version still loads.
	/// </summary>
	public void Read(MemoryStream stream)
	{
		int dataLen = RecordHelper.ReadInt(stream);
		int readLen = 0;
		while (readLen < dataLen)
		{
			byte fieldId = RecordHelper.ReadByte(stream);
			int size = RecordHelper.ReadInt(stream);
			readLen += 5 + size;
			switch (fieldId)
			{
			case (byte)FieldId.version:
				version = RecordHelper.ReadShort(stream);
				break;
			case (byte)FieldId.pgid:
				pgid = RecordHelper.ReadInt64(stream);
				break;
			case (byte)FieldId.token:
				token = RecordHelper.ReadString(stream);
				break;
			case (byte)FieldId.accountName:
				accountName = RecordHelper.ReadString(stream);
				break;
			case (byte)FieldId.bindStatus:
				bindStatus = RecordHelper.ReadByte(stream);
				break;
			default:
				stream.Seek(size, SeekOrigin.Current);
				break;
			}
		}
		SetFieldNotChanged();
	}

	public override string ToString()
	{
		return "RecordAccount [Pgid = " + pgid + ", Token = " + token + ", AccountName = " + accountName + ", BindStatus = " + bindStatus + "]";
	}
}

}
