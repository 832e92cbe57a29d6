/*
 * Keeps one shared list of download packages, each a path, an integer version and a byte payload.
 * A JSON config with a "downloadList" array is turned into entries that are merged into the list
 * by path, and the whole list can be saved to or loaded from a MemoryStream through RecordHelper
 * as a count followed by each entry. GetData returns the payload stored for a path. The single
 * instance is created lazily under a double-checked lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
///     下载数据
/// </summary>
public class DownloadDataManager
{
    #region 属性

    /// <summary>
    /// Marked volatile for the double-checked lock in Instance.
    /// </summary>
    private static volatile DownloadDataManager _instance;
    private static readonly object Lock = new object();

    public static DownloadDataManager Instance
    {
        get
        {
            // The outer check skips the lock once the instance exists.
            if (_instance == null)
            {
                lock (Lock)
                {
                    // The inner check stops two threads that both saw null from each creating an
                    // instance.
                    if (_instance == null)
                    {
                        _instance = new DownloadDataManager();
                    }
                }
            }

            return DownloadDataManager._instance;
        }
    }

    private readonly List<DownloadData> _downloadList = new List<DownloadData>();

    #region 数据

    public List<DownloadData> DownloadList
    {
        get { return _downloadList; }
    }

    #endregion
    #endregion

    #region 构造方法

    private DownloadDataManager()
    {
    }

    #endregion

    #region 方法
    /// <summary>
    /// 存盘
    /// </summary>
    public void Save(MemoryStream stream)
    {
        // The count goes first so Load knows how many entries to read back.
        RecordHelper.WriteInt(stream, _downloadList.Count);
        foreach (var item in _downloadList)
        {
            //数据包的路径、版本
            item.Save(stream);
        }
    }

    /// <summary>
    /// 读盘
    /// </summary>
    public void Load(MemoryStream stream)
    {
        // The list is cleared first, so loaded entries replace the current ones instead of adding
        // to them.
        Clean();

        // 数据
        var count = RecordHelper.ReadInt(stream);
        for (int i = 0; i < count; i++)
        {
            DownloadData data = new DownloadData();
            data.Load(stream);
            _downloadList.Add(data);
        }
    }

    public void Clean()
    {
        _downloadList.Clear();
    }

    /// <summary>
    /// Returns the payload of the first entry whose path matches exactly, or null when no entry
    /// matches or the entry has no payload yet.
    /// </summary>
    public byte[] GetData(string path)
    {
        for (int i = 0; i < _downloadList.Count; i++)
        {
            if (_downloadList[i].path == path)
            {
                return _downloadList[i].data;
            }
        }
        return null;
    }
    #region 读写

    /// <summary>
    /// This overload clears the list before parsing, so the text fully replaces the entries, while
    /// the dictionary overload merges into what is already there.
    /// </summary>
    private bool ParseConfig(string txt)
    {
        _downloadList.Clear();
        IDictionary dic = Json.Deserialize(txt) as IDictionary;
        return ParseConfig(dic);
    }

    public bool ParseConfig(IDictionary dic)
    {
        bool valid = false;
        if (dic != null)
        {
            // The result is true only when downloadList is a List<object>, and an empty list still
            // counts as true.
            var list = dic["downloadList"] as List<object>;
            if (list != null)
            {
                UnityEngine.Debug.Log("parse config:" + dic["downloadList"]);
                valid = true;
                int index = 0;
                // Each element is cast to Dictionary<string, object>; an element of another type,
                // a missing "path" or "version" key, or a non-integer version throws.
                foreach (Dictionary<string, object> datavalue in list)
                {
                    if (_downloadList.Count > index)
                    {
                        UnityEngine.Debug.LogWarning("DownloadData before---- " + _downloadList[index].path + ", " + _downloadList[index].version);
                    }
                    index++;
                    // Entries built from the config carry no payload, so data is null.
                    DownloadData data = new DownloadData(datavalue["path"].ToString(), Int32.Parse(datavalue["version"].ToString()));

                    UpgradeData(data);
                    UnityEngine.Debug.LogWarning("DownloadData after---- url:" + datavalue["version"].ToString());
                }
            }
        }
        return valid;
    }

    /// <summary>
    /// Merges by path. A matching path with a different version takes the new version and the new
    /// entry's payload, which is null for config entries, so a version change drops the stored
    /// bytes; an equal version keeps them. For example, ("a", 2, bytes) meeting ("a", 3) becomes
    /// ("a", 3, null) and IsValid turns false. Unknown paths are appended.
    /// </summary>
    private void UpgradeData(DownloadData data)
    {
        if (data == null)
            return;
        bool exsit = false;
        for (int i = 0; i < _downloadList.Count; i++)
        {
            if (_downloadList[i].path == data.path)
            {
                if (_downloadList[i].version != data.version)
                {
                    _downloadList[i].data = data.data;
                    _downloadList[i].version = data.version;
                }
                exsit = true;
                break;
            }
        }
        if (exsit == false)
        {
            _downloadList.Add(data);
        }
    }

    public class DownloadData
    {
        public int version; 
        public string path = String.Empty;

        public byte[] data;

        public DownloadData()
        {
        }

        public DownloadData(string path, int version)
        {
            this.path = path; 
            this.version = version;
        }

        public override string ToString()
        {
            return string.Format("path:{0}, version:{1}", path, version);
        }

        /// <summary>
        /// Load reads version, path and data back in this same order.
        /// </summary>
        public void Save(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, version);
            RecordHelper.WriteString(stream, path);
            RecordHelper.WriteBytes(stream, data);
        }

        public void Load(MemoryStream stream)
        {
            version = RecordHelper.ReadInt(stream);
            path = RecordHelper.ReadString(stream);
            data = RecordHelper.ReadBytes(stream);
        }

        /// <summary>
        /// True once a payload has been stored for this entry.
        /// </summary>
        public bool IsValid()
        {
            return data != null;
        }
    }

    #endregion

    #endregion
}
