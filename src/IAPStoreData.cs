/*
 * Holds the purchases still awaiting the game server's check. Each add or remove saves the record
 * and writes it to disk at once. The list is stored as a count followed by each record's pid,
 * receipt, time and store, under record version 1.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The purchases not yet confirmed by the game server, kept in the local save so a purchase is
/// checked again after a restart.
/// </summary>
public class IAPStoreData : IRecordData
{
    /// <summary>
    /// IAPChecker removes a record from this list once the server has answered.
    /// </summary>
    public readonly List<IAPRecord> records = new List<IAPRecord>();

    public RecordDataType GetRecordDataType()
    {
        return RecordDataType.IAPData;
    }

    public short GetRecordVersion()
    {
        return 1;
    }

    public string GetDataSubfix()
    {
        return string.Empty;
    }

    /// <summary>
    /// The new record is saved and written to disk before it is returned.
    /// </summary>
    public IAPRecord AddNewRecord(string productId, string receipt, int store)
    {
        IAPRecord record = IAPRecord.CreateRecord(productId, receipt, store);
        records.Add(record);
        RMS.Instance.SaveRecord(this);
        RMS.Instance.SaveToDisk();
        return record;
    }

    public void RemoveRecord(IAPRecord record)
    {
        // Nothing is written when the record was not in the list, so a second removal does
        // nothing.
        if (records.Remove(record))
        {
            RMS.Instance.SaveRecord(this);
            RMS.Instance.SaveToDisk();
        }
    }

    /// <summary>
    /// The field order here must match ReadFromStream: pid, receipt, time, store.
    /// </summary>
    public void WriteToStream(MemoryStream stream)
    {
        RecordHelper.WriteInt(stream, records.Count);
        foreach (IAPRecord record in records)
        {
            RecordHelper.WriteString(stream, record.pid);
            RecordHelper.WriteString(stream, record.receipt);
            RecordHelper.WriteInt64(stream, record.time);
            RecordHelper.WriteInt(stream, record.store);
        }
    }

    public void ReadFromStream(MemoryStream stream)
    {
        // Clearing first keeps a reload from adding the same records twice.
        records.Clear();
        int count = RecordHelper.ReadInt(stream);
        for (int i = 0; i < count; i++)
        {
            string pid = RecordHelper.ReadString(stream);
            string receipt = RecordHelper.ReadString(stream);
            long time = RecordHelper.ReadInt64(stream);
            // C# evaluates arguments left to right, so store is read last, after time, in the
            // order it was written.
            records.Add(IAPRecord.CreateRecord(pid, receipt, time, RecordHelper.ReadInt(stream)));
        }
    }
}
