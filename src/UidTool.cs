/*
 * Hands out increasing ids for buildings and sundries and persists the two counters as an
 * IRecordData record. The counters are static fields of UIDInfo, so both entries in _uidInfos
 * share them; each entry adds only its own capacity and byte array. WriteToStream and
 * ReadFromStream save and restore the counters through RMS. SetUid raises the counters to given
 * values so that new ids start above them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UidTool : IRecordData
{
    public enum UIDType
    {
        building = 1,
        sundry = 2
    }

    private static volatile UidTool _instance; //防止进程内cache造成问题
    private static readonly object Lock = new object();

    /// <summary>
    /// One UIDInfo per UIDType, each built with capacity 1024.
    /// </summary>
    private readonly Dictionary<UIDType, UIDInfo> _uidInfos = new Dictionary<UIDType, UIDInfo>();

    private UidTool()
    {
        _uidInfos.Add(UIDType.building, new UIDInfo(1024));
        _uidInfos.Add(UIDType.sundry, new UIDInfo(1024));
    }

    public static UidTool Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new UidTool();
                    }
                }
            }
            return _instance;
        }
    }

    public UIDInfo GetUIDInfo(UIDType uidType)
    {
        return _uidInfos[uidType];
    }

    public void Clear()
    {
        foreach (var uidInfo in _uidInfos.Values)
        {
            uidInfo.Clear();
        }
    }

    public class UIDInfo
    {
        /// <summary>
        /// Shared by every UIDInfo. Building ids count up from 0 and sundry ids from 0x3FFFFFFF, so
        /// the two ranges start far apart.
        /// </summary>
        protected internal static int buildUid = 0;
        protected internal static int sundryUid = 0x3FFFFFFF;
        public readonly int capacity;
        private readonly byte[] _uidByteArray;

        public UIDInfo(int capacity)
        {
            this.capacity = capacity;
            // Rounds the capacity up to whole bytes: 1024 gives 128, and 10 gives 2.
            var len = capacity/8;
            if (8*len < capacity)
            {
                len += 1;
            }
            _uidByteArray = new byte[len];
        }

        public byte[] bytes
        {
            get { return _uidByteArray; }
        }

        /// <summary>
        /// Resets the shared counters, so calling it on one entry resets the ids of both types.
        /// UidTool.Clear calls it on every entry.
        /// </summary>
        public void Clear()
        {
            buildUid = 0;
            sundryUid = 0x3FFFFFFF;
        }

        public int curBuildingUid
        {
            get
            {
                // Pre-increment, so after Clear the first building id is 1.
                return ++buildUid;
            }
        }

        public int cursundryUidUid
        {
            get
            {
                return ++sundryUid;
            }
        }

        /// <summary>
        /// Counters only move up. If buildUid is already 9, SetUid(5, 0) leaves it at 9, and a
        /// sundry value below the current counter is ignored.
        /// </summary>
        public static void SetUid(int _buildingId, int _sundryUid)
        {
            if (sundryUid < _sundryUid)
            {
                sundryUid = _sundryUid;
            }
            if (buildUid < _buildingId)
            {
                buildUid = _buildingId;
            }
        }

        public void UseBuildingUid(int id)
        {
            
        }
        public void RemoveBuildingUid(int id)
        {
            
        }
    }

    public RecordDataType GetRecordDataType()
    {
        return RecordDataType.Uid;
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
    /// Writes the building counter and then the sundry counter; ReadFromStream reads them back in
    /// that order.
    /// </summary>
    public void WriteToStream(MemoryStream stream)
    {
        RecordHelper.WriteInt32(stream, UIDInfo.buildUid);
        RecordHelper.WriteInt32(stream, UIDInfo.sundryUid);
    }

    public void ReadFromStream(MemoryStream stream)
    {
        UIDInfo.buildUid = RecordHelper.ReadInt32(stream);
        UIDInfo.sundryUid = RecordHelper.ReadInt32(stream);
    }
}
