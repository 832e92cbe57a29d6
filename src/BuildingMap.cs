/*
 * Keeps a map's building and sundry records and moves them between the live level, binary files
 * and record streams. Load and LoadByTextAsset fill both lists from a trunked format that
 * LoadFromStream parses: a trunk type int, a record count int, then the records. Flush2File writes
 * that same format. Save rebuilds both lists from Level.Instance.PlayerRole, and Flush2File (by
 * default) and WriteToStream call it first. WriteToStream and ReadFromStream use a separate
 * length-prefixed layout that holds building records only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Record;
using UnityEngine;

[Serializable]
public class BuildingMap : IRecordData
{
    /// <summary>
    /// Load, LoadByTextAsset and GetBuildingRecords all return this same list, so a caller's
    /// reference is cleared and refilled by any later load or save.
    /// </summary>
    private readonly List<BuildingRecord> _buildingRecords = new List<BuildingRecord>();
    /// <summary>
    /// Filled only by the trunked format and by Save; WriteToStream and ReadFromStream never touch
    /// it.
    /// </summary>
    private readonly List<SundryRecord> _sundryRecords = new List<SundryRecord>();

    public List<BuildingRecord> Load(string fileName)
    {
        // Both lists are emptied first, so a missing file returns an empty list rather than an
        // earlier map.
        _buildingRecords.Clear();
        _sundryRecords.Clear();

        if (File.Exists(fileName))
        {
            var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            var count = (int)fileStream.Length;
            var data = new byte[count];
            fileStream.Read(data, 0, count);

            using (var stream = new MemoryStream(data))
            {
                LoadFromStream(stream);
                stream.Close();
            }

            fileStream.Close();
        }
        else
        {
            Debug.LogWarning("BuildingMap::Load() opening file failed: " + fileName);
        }

        return _buildingRecords;
    }

    public List<SundryRecord> sundryRecords
    {
        get { return _sundryRecords; }
    }

    public List<BuildingRecord> LoadByTextAsset(TextAsset textAsset)
    {
        // Both lists are cleared here, so records from an earlier Load do not stay in
        // sundryRecords.
        _buildingRecords.Clear();
        _sundryRecords.Clear();

        // A null asset returns the list just cleared, which is empty.
        if (textAsset == null)
        {
            Debug.LogWarning("BuildingMap::Load() opening file failed");
            return _buildingRecords;
        }

        var data = textAsset.bytes;
        using (var stream = new MemoryStream(data))
        {
            LoadFromStream(stream);
            stream.Close();
        }

        return _buildingRecords;
    }

    /// <summary>
    /// Reads trunks until the stream ends. Each building record is preceded by a type byte that is
    /// read and dropped, and it always becomes a plain BuildingRecord. A trunk type that matches
    /// neither case consumes only its two header ints. Any exception stops parsing and keeps the
    /// records read so far.
    /// </summary>
    private void LoadFromStream(MemoryStream stream)
    {
        var len = stream.Length;
        while (stream.Position < len)
        {
            try
            {
                //Trunk type
                var trunkType = (BuildingMapTrunkType) RecordHelper.ReadInt(stream);
                //Record count
                var recordCount = RecordHelper.ReadInt(stream);
                //Loop to read records
                switch (trunkType)
                {
                    case BuildingMapTrunkType.Building:
                        while (recordCount-- > 0)
                        {
                            //buildingType
                            RecordHelper.ReadByte(stream);
                            var record = new BuildingRecord();
                            record.DeSerialize(stream);
                            _buildingRecords.Add(record);
                        }
                        break;
                    case BuildingMapTrunkType.Sundry:
                        while (recordCount-- > 0)
                        {
                            var record = new SundryRecord();
                            record.DeSerialize(stream);

                            _sundryRecords.Add(record);
                        }
                        break;
                }
            }
            catch (Exception)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Writes trunk 1 with a type byte before each building record, then trunk 2 with the sundry
    /// records. With bFlush true, Save(true) first rebuilds both lists and includes buildings not
    /// yet created. With false, the current lists are written as they are.
    /// </summary>
    public void Flush2File(string fileName, bool bFlush = true)
    {
        if (bFlush)
        {
            Save(true);
        }
        var fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
        // OpenOrCreate keeps an existing file's bytes, so truncating here stops a shorter save
        // from leaving old data at the end.
        fileStream.SetLength(0);

        var memoryStream = new MemoryStream();

        RecordHelper.WriteInt(memoryStream, 1);
        RecordHelper.WriteInt(memoryStream, _buildingRecords.Count);
        foreach (var buildindRecrod in _buildingRecords)
        {
            RecordHelper.WriteByte(memoryStream, buildindRecrod.buildingType);
            buildindRecrod.Serialize(memoryStream);
        }

        RecordHelper.WriteInt(memoryStream, 2);
        RecordHelper.WriteInt(memoryStream, _sundryRecords.Count);
        foreach (var sundryRecord in _sundryRecords)
        {
            sundryRecord.Serialize(memoryStream);
        }

        // GetBuffer can be longer than the data written, so only Length bytes go to the file.
        var buffer = memoryStream.GetBuffer();
        fileStream.Write(buffer, 0, (int) memoryStream.Length);
        memoryStream.Close();
        fileStream.Close();
    }

    public List<BuildingRecord> GetBuildingRecords()
    {
        return _buildingRecords;
    }

    /// <summary>
    /// Replaces both lists with the level's current state. Buildings with no record are skipped,
    /// and so are those whose IsCreated() is false unless bEditor is true. Each kept record takes
    /// its position from RootPostion. Sundry records are built new from each sundry's type and
    /// position.
    /// </summary>
    private void Save(bool bEditor = false)
    {
        var buildings = new List<BuildingBase>();
        Level.Instance.PlayerRole.GetAllBuilding(buildings);

        _buildingRecords.Clear();
        foreach (var building in buildings)
        {
            if (bEditor == false && building.IsCreated() == false)
            {
                continue;
            }

            var buildingRecord = building.buildingRecord;
            if (buildingRecord == null) continue;
            buildingRecord.position = new Vector3(building.RootPostion.x, building.RootPostion.y, building.RootPostion.z);
            _buildingRecords.Add(buildingRecord);
        }

        _sundryRecords.Clear();
        foreach (var s in Level.Instance.PlayerRole.SundriesManager.SundryList)
        {
            var record = new SundryRecord();
            record.type = (byte)s.SundryType;
            record.position = s.Position;
            _sundryRecords.Add(record);
        }
    }

    #region ImplementationOfIRecordData

    public RecordDataType GetRecordDataType()
    {
        return RecordDataType.MapData;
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
    /// The 4 bytes for the length are skipped and the records are written after them. The code then
    /// seeks back to fill in the length and returns to the end. Example: starting at 100 with
    /// records ending at 124, the value 24 is written at 100, so the length counts its own slot.
    /// Save() runs without bEditor, so only created buildings are stored.
    /// </summary>
    public void WriteToStream(MemoryStream stream)
    {
        Save();
        var startPos = stream.Position;
        stream.Seek(startPos + 4, SeekOrigin.Begin);

        foreach (var buildindRecrod in _buildingRecords)
        {
            RecordHelper.WriteByte(stream, buildindRecrod.buildingType);
            buildindRecrod.Serialize(stream);
        }

        var endPos = stream.Position;
        stream.Seek(startPos, SeekOrigin.Begin);
        RecordHelper.WriteInt(stream, (int) (endPos - startPos));
        stream.Seek(endPos, SeekOrigin.Begin);
    }

    /// <summary>
    /// The stored length counts from the start of its own int, so reading stops at startPos plus
    /// that length. Each record's type byte picks its class through BuildingRecordFactory. A
    /// failure logs a warning and keeps the records read so far.
    /// </summary>
    public void ReadFromStream(MemoryStream stream)
    {
        _buildingRecords.Clear();
        var startPos = stream.Position;
        var countLimit = RecordHelper.ReadInt(stream);
        var endPos = startPos + countLimit;
        while (stream.Position < endPos)
        {
            try
            {
                var type = RecordHelper.ReadByte(stream);
                var record = BuildingRecordFactory.CreateBuildingRecord(type);
                record.DeSerialize(stream);
                _buildingRecords.Add(record);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
                break;
            }
        }
    }

    #endregion
}
