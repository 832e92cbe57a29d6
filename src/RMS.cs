/*
 * Keeps one IRecordData per RecordDataType and moves records to and from the PrefabFile key-value
 * store. Each record sits under the key from GetRecordKey as a Base64 string, whose bytes are a
 * short version followed by the record's own stream data. GetRecord and SaveRecord(type) load a
 * record lazily on first use, creating it through CreateNewRecordFromType. SaveToDisk flushes the
 * store. The single instance comes from the nested class's static constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static Storage.PlayerPrefabEx;
using UnityEngine;

public class RMS
{
    private const string RECORD_PREFIX = "rms_";
    private readonly Dictionary<RecordDataType, IRecordData> _records = new Dictionary<RecordDataType, IRecordData>();

    private RMS()
    {
    }

    public static RMS Instance
    {
        get { return Nested.instance; }
    }

	/// <summary>
	/// The first access loads the record; later calls return the cached object without reading
	/// storage again.
	/// </summary>
	public IRecordData GetRecord(RecordDataType type)
	{
		if (!_records.ContainsKey(type))
		{
            LoadRecord(type);
		}
		IRecordData rd = _records[type];
		return rd;
	}

    public IRecordData LoadRecord(RecordDataType type)
    {
        if (!_records.ContainsKey(type))
        {
            _records[type] = CreateNewRecordFromType(type);
        }
        var rd = _records[type];

        // When nothing is stored under the key, or the entry is empty, the record stays as
        // created.
        var str = PrefabFile.GetString(GetRecordKey(rd));
        if (!string.IsNullOrEmpty(str))
        {
            var stream = new MemoryStream(Convert.FromBase64String(str));
            var curVer = RecordHelper.ReadShort(stream);
            // On a version mismatch the stored body is not read. Instead the record is written
            // back in its current state under the current version, replacing the old entry.
            if (curVer != rd.GetRecordVersion())
            {
                //早期的版本,需要清除
                Debug.LogWarning("Wrong Version Founded in " + type + ",version:" + curVer + ", should be:" + rd.GetRecordVersion());
                Instance.SaveRecord(rd);
                return rd;
            }
            rd.ReadFromStream(stream);
        }

        return rd;
    }

    /// <summary>
    /// Works like LoadRecord(type), but for a record the caller holds; the record is not added to
    /// _records.
    /// </summary>
    public IRecordData LoadRecord(IRecordData rd)
    {
        var str = PrefabFile.GetString(GetRecordKey(rd));
        if (!string.IsNullOrEmpty(str))
        {
            var stream = new MemoryStream(Convert.FromBase64String(str));
            var curVer = RecordHelper.ReadShort(stream);
            if (curVer != rd.GetRecordVersion())
            {
                //早期的版本,需要清除
                Debug.LogWarning("Wrong Version Founded in " + rd.GetType() + ",version:" + curVer + ", should be:" + rd.GetRecordVersion());
                Instance.SaveRecord(rd);
                return rd;
            }
            rd.ReadFromStream(stream);
        }

        return rd;
    }

    public void SaveRecord(RecordDataType type)
    {
        if (!_records.ContainsKey(type))
        {
            LoadRecord(type);
        }
        var data = _records[type];
        SaveRecord(data);
    }

    public void SaveRecord(IRecordData data)
    {
        var stream = new MemoryStream();
		// With the debug flag set, neither the version nor the body is written, so the entry
		// stored under the key carries no data.
		if (!MapDataCollection.debug_will_delete_rms)
		{
			RecordHelper.WriteShort(stream, data.GetRecordVersion());
			data.WriteToStream(stream);
		}
        PrefabFile.SetString(GetRecordKey(data), Convert.ToBase64String(stream.ToArray()));
    }

    public void SaveToDisk()
    {
        var curTicks = new TimeSpan(DateTime.Now.Ticks);
        Debug.LogWarning("SaveToDisk");
		// This key is removed from storage on every save, before the flush.
		string delKey = "rms_ServerURL";
		if (PrefabFile.HasKey(delKey))
		{
			PrefabFile.DeleteKey(delKey);
		}
		PrefabFile.Flush();
        var beginTicks = new TimeSpan(DateTime.Now.Ticks);
    }

    private static IRecordData CreateNewRecordFromType(RecordDataType type)
    {
        switch (type)
        {
            case RecordDataType.MapData:
                {
                    return new BuildingMap();
                }
            case RecordDataType.Uid:
                {
                    // Uid returns the shared UidTool singleton, so the cached record and
                    // UidTool.Instance are the same object.
                    return UidTool.Instance;
                }
            case RecordDataType.MapLocalData:
                return new LocalDataMap();
            case RecordDataType.IAPData:
                return new IAPStoreData();
            case RecordDataType.Setting:
                return new SettingData();
            case RecordDataType.MailEvent:
                return new MailAndEventData();
        }
        // Any type without a case throws, so a new RecordDataType needs an entry here.
        throw new ArgumentOutOfRangeException("type");
    }
    private string GetRecordKey(IRecordData data)
    {
        // Example: UidTool's type is Uid and its suffix is empty, which gives the key rms_Uid.
        return RECORD_PREFIX + data.GetRecordDataType() + data.GetDataSubfix();
    }

    /// <summary>
    /// The static constructor runs on first access to Instance and creates the single RMS at that
    /// point.
    /// </summary>
    private class Nested
    {
        internal static readonly RMS instance;

        static Nested()
        {
            instance = new RMS();
        }
    }
}
