/*
 * Keeps one account's name, PGID, bind status and last login server id, and saves or loads them
 * through RecordHelper on a MemoryStream. WriteToStream writes the name, the PGID, the bind status
 * as one byte, then the server id as an int, and ReadFromStream must read them back in that same
 * order. A PGID of -1 marks an unset id; the setter logs every assignment and warns when given -1.
 */
using System.IO;


public class LeAccount
{
    public enum BindType
    {
        UnBinded = 0,
        LePassport = 1,
        ThirdPlatform = 2,
    }
    public BindType BindStatus = BindType.UnBinded;
    string _accountName = null;
    long _pgid = -1;
    public long PGID
    {
        get
        {
            return _pgid;
        }
        set
        {
            if (value == -1)
            {
                DebugLog.LogWarning("Set pgid to -1!");
            }
            _pgid = value;
            DebugLog.Log("Set pgid to:" + value);
        }
    }
    public string AccountName
    {
        set
        {
            _accountName = value;
        }
        get
        {
            return _accountName;
        }
    }
    public int LastLoginServerId = 0;
    
    public void SetInfo(string account, long pid, int serverId, BindType bindType)
    {
        AccountName = account;
        PGID = pid;
        LastLoginServerId = serverId;
        BindStatus = bindType;
    }
    
    public void WriteToStream(MemoryStream stream)
    {
        if (PGID == -1)
        {
            DebugLog.LogWarning("null PGID Saved!");
        }
        RecordHelper.WriteString(stream, AccountName);
        RecordHelper.WriteLong(stream, PGID);
        RecordHelper.WriteByte(stream, (byte)BindStatus);
        RecordHelper.WriteInt(stream, LastLoginServerId);
    }
    
    public void ReadFromStream(MemoryStream stream)
    {
        AccountName = RecordHelper.ReadString(stream);
        PGID = RecordHelper.ReadLong(stream);
        // A stored 0 becomes -1 and reading stops here, so bind status and server id keep their
        // prior values and the stream is left just after the PGID.
        if (PGID == 0) //Old bug  PGID = 0
        {
            PGID = -1;
            if (PGID == -1)
            {
                DebugLog.LogWarning("null PGID Readed!");
            }
            return;
        }
        // A byte outside 0–2 casts to an unnamed BindType value, which IsBinded counts as bound.
        BindStatus = (BindType)RecordHelper.ReadByte(stream);
        LastLoginServerId = RecordHelper.ReadInt(stream);
    }
    
    public bool IsBinded()
    {
        return BindStatus != BindType.UnBinded;
    }
    public override string ToString()
    {
        return string.Format("Account:{0}, PGID:{1}, Server:{2}, BindStatus:{3}",
        AccountName, PGID, LastLoginServerId, BindStatus);
    }
    
}
