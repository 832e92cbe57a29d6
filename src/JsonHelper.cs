/*
 * Keeps a list of game server addresses and picks one to log in to. At startup the list comes from
 * a base64 record in a preference store or, if there is none, from a bundled config asset plus
 * addresses chosen by server type. RequestNewUrlListFromCurServerList then tries the servers in
 * the order given by a shuffled index table, downloading a versioned config.txt from each in turn.
 * It stops at the first config that parses, takes that config's URL list as the new list, picks a
 * server and saves the record. The camera classes move an orthographic size or a position toward a
 * target over lastTime seconds, with Update(dt) called after Play().
 */
using System.IO;
using System.Text;
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Storage;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 初始化服务器列表
/// 获取游戏服务器IP
/// </summary>
internal class ServerUrlHelp
{
    /// <summary>
    /// Written as a short at the start of the saved record; Load throws away any record that starts
    /// with a different value.
    /// </summary>
    private const int DataVersion = 3;
    private const string DataFileKeyName = "ServerDataFile";
    private static volatile ServerUrlHelp _instance;
    private static readonly object Lock;
    public class URL
    {
        public string url;
        public int port;

        public URL(string url, int port)
        {
            this.url = url;
            this.port = port;
        }
    }

    /// <summary>
    /// Set only by ParseConfig from the config's "status" field, and reset to 0 at the start of
    /// each parse.
    /// </summary>
    private int _serverStatus = 0;     //服务器状态，0代表关闭 1代表开启
    /// <summary>
    /// UpdateNewDataTableVersion copies this into copyDataTableVersion, and IsDataTableValid
    /// returns true while the two values match.
    /// </summary>
    private int _tableDataVersion = 0;//现在的数据表版本
    public URL lastLoginServerUrl = null;
    public int lastLoginServerHour = 0;
    public int copyDataTableVersion = 0;
    public static int staticPort;
    /// <summary>
    /// Holds indexes into _serverUrlList in the order they will be tried; filled by
    /// InitGetServerUrl and read by GetNextServerUrl through _serverUrlIdx.
    /// </summary>
    private int[] _tryServerList = null;


    private int _serverUrlIdx = 0;
    /// <summary>
    /// Cleared when a RequestURL starts and set when it ends; the probing loop polls it to run one
    /// request at a time.
    /// </summary>
    private bool _bCurRequestComplete = false;

    private EnumResultError _lastError;
    private readonly List<URL> _serverUrlList = new List<URL>();

    /// <summary>
    /// Covers the whole probing run and is read by callers through IsRequestComplete.
    /// </summary>
    private bool _bRequestComplete = false;


    private ServerUrlHelp()
    {
    }

    static ServerUrlHelp()
    {
        Lock = new object();
        // Parsed once, on first use of the class; RequestURL uses this port for every probe
        // instead of each entry's own port.
        staticPort = int.Parse(ConfigManager.Port);
    }

    public static ServerUrlHelp Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                        _instance = new ServerUrlHelp();
                }
            }
            return _instance;
        }
    }

    public bool StopAiUpdate { get; set; }
    

    public void UpdateNewDataTableVersion()
    {
        copyDataTableVersion = this._tableDataVersion;
    }

    public List<URL> UrlList
    {
        get { return this._serverUrlList; }
    }

    /// <summary>
    /// If Load finds no usable record, the bundled asset is parsed with useConfigServerIP true. The
    /// list then comes from LoadURLByServerType, and the asset only feeds DownloadDataManager.
    /// </summary>
    public void LoadBackUpUrl()
    {
        _serverUrlList.Clear();
        Load();
        if (_serverUrlList.Count == 0)
        {
            TextAsset backUpListTxt = Resources.Load("DataBase/config", typeof(TextAsset)) as TextAsset;
            if (backUpListTxt)
            {
                ParseConfig(backUpListTxt.text,true);
            }
        }
    }

    /// <summary>
    /// Each server type adds one or two addresses, either fixed or from IPDictionary, all with
    /// ConfigManager.Port; any other type throws.
    /// </summary>
    private void LoadURLByServerType()
    {
        switch (ConfigManager.Instance.ServerType)
        {
            case ConfigManager.ServerList.Public:
                _serverUrlList.Add(new URL("203.0.113.1", int.Parse(ConfigManager.Port)));
                break;
            case ConfigManager.ServerList.Internel:
            case ConfigManager.ServerList.PublicTemp:
                _serverUrlList.Add(new URL("192.168.1.121", int.Parse(ConfigManager.Port)));
                break;
            case ConfigManager.ServerList.CAOBAO:
                _serverUrlList.Add(new URL(ConfigManager.IPDictionary[ConfigManager.Instance.ServerType], int.Parse(ConfigManager.Port)));
                break;
            case ConfigManager.ServerList.Official:
                _serverUrlList.Add(new URL("203.0.113.2", int.Parse(ConfigManager.Port)));
                _serverUrlList.Add(new URL("203.0.113.3", int.Parse(ConfigManager.Port)));
                break;
            case ConfigManager.ServerList.Luffy:
                _serverUrlList.Add(new URL("203.0.113.4", int.Parse(ConfigManager.Port)));
                _serverUrlList.Add(new URL("203.0.113.5", int.Parse(ConfigManager.Port)));
                break;
            case ConfigManager.ServerList.DevTest:
                _serverUrlList.Add(new URL(ConfigManager.IPDictionary[ConfigManager.Instance.ServerType], int.Parse(ConfigManager.Port)));
                break;
            case ConfigManager.ServerList.Test:
                _serverUrlList.Add(new URL(ConfigManager.IPDictionary[ConfigManager.Instance.ServerType], int.Parse(ConfigManager.Port)));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    public void Load()
    {
        // The record holds, in this order: a short version, an int count, then a string url and an
        // int port for each entry, then the last login url and port, an int hour, and
        // DownloadDataManager's data. Load must read these fields in exactly the order Save writes
        // them.
        string base64 = PlayerPrefabEx.ResDataFile.GetString(DataFileKeyName);
        if (!string.IsNullOrEmpty(base64))
        {
            var stream = new MemoryStream(Convert.FromBase64String(base64));
            short ver = RecordHelper.ReadShort(stream);
            if (ver != DataVersion)
            {
                Debug.LogWarning("Wrong Version Founded in ,version:" + ver + ", should be:" + DataVersion);
                // Clearing the whole file leaves the list empty, so LoadBackUpUrl falls back to
                // the bundled config.
                PlayerPrefabEx.CleanResDataFile();
            }
            else
            {
                Instance.UrlList.Clear();
                int len = RecordHelper.ReadInt(stream);
                for (int i = 0; i < len; i++)
                {
                    string url = RecordHelper.ReadString(stream);
                    int port = RecordHelper.ReadInt(stream);
                    Instance.UrlList.Add(new URL(url, port));
                }
                Instance.lastLoginServerUrl = new URL(RecordHelper.ReadString(stream), RecordHelper.ReadInt(stream)); ;
                Instance.lastLoginServerHour = RecordHelper.ReadInt(stream);
                DownloadDataManager.Instance.Load(stream);
            }
        }
    }

    public void Save()
    {
        // When the list is empty nothing is written, so any earlier stored record is kept. When
        // the list is not empty, lastLoginServerUrl must be set, because its fields are written.
        var stream = new MemoryStream();
        RecordHelper.WriteShort(stream, DataVersion);
        int len = Instance.UrlList.Count;
        if (len > 0)
        {
            RecordHelper.WriteInt(stream, len);
            foreach (URL url in Instance.UrlList)
            {
                RecordHelper.WriteString(stream, url.url);
                RecordHelper.WriteInt(stream, url.port);
            }
            RecordHelper.WriteString(stream, Instance.lastLoginServerUrl.url);
            RecordHelper.WriteInt(stream, Instance.lastLoginServerUrl.port);
            RecordHelper.WriteInt(stream, Instance.lastLoginServerHour);
            DownloadDataManager.Instance.Save(stream);
            // This updates the store only in memory; SaveToDisk flushes it.
            PlayerPrefabEx.ResDataFile.SetString(DataFileKeyName, Convert.ToBase64String(stream.ToArray()));
        }

    }

    public void SaveToDisk()
    {
        PlayerPrefabEx.ResDataFile.Flush();
    }



    /// <summary>
    /// 解析配置文件
    /// </summary>
    /// <param name="txt"></param>
    /// <returns>true:config中有IP数据 false:config中无IP数据</returns>
    private bool ParseConfig(string txt, bool useConfigServerIP = false)
    {
        // Returns true only on the download path when "urlList" is a list. For example,
        // {"port":"8080","status":1,"urlList":[{"url":"a"},{"url":"b"}]} yields two entries, both
        // with port 8080, and status 1.
        bool ret = false;
        // Clearing happens before parsing, so text that is not a JSON object leaves the list
        // empty. During probing, a successful parse replaces the list that is being probed.
        _serverUrlList.Clear();
        _serverStatus = 0;
        IDictionary dictionary = Json.Deserialize(txt) as IDictionary;
        if (dictionary != null)
        {
            if (useConfigServerIP)
            {
                LoadURLByServerType();
            }
            else
            {
                int port = int.Parse(dictionary["port"].ToString());
                _serverStatus = int.Parse(dictionary["status"].ToString());
                var list = dictionary["urlList"] as List<object>;
                if (list != null)
                {
                    ret = true;
                    // Each urlList element is cast to Dictionary<string, object>; an element of
                    // any other type throws.
                    foreach (Dictionary<string, object> config in list)
                    {
                        _serverUrlList.Add(new URL(config["url"].ToString(), port));
                        Debug.LogWarning("LoadBackUpUrl ---- " + _serverUrlList[_serverUrlList.Count - 1].url);
                    }
                }
            }

            DownloadDataManager.Instance.ParseConfig(dictionary);
        }
        return ret;
    }



    /// <summary>
    /// 重新更新获取URL
    /// </summary>
    public void RequestNewUrlList(MonoBehaviour mono)
    {
        lastLoginServerUrl = null;
        // The run happens on the given MonoBehaviour; callers poll IsRequestComplete to learn when
        // it has finished.
        mono.StartCoroutine(this.RequestNewUrlListFromCurServerList(mono));
    }

    public string GetCurrentUrlIp()
    {
        // Needs lastLoginServerUrl to be set by MoveToNextServerUrl or Load; RequestNewUrlList
        // resets it to null.
        return lastLoginServerUrl.url;
    }

    public int GetCurrentUrlPort()
    {
        return lastLoginServerUrl.port;
    }


    public bool IsCurrentServerAlive()
    {
        return _serverStatus == 1;
    }

    public bool IsDataTableValid()
    {
        return _tableDataVersion == copyDataTableVersion;
    }


    public bool IsRequestComplete()
    {
        return _bRequestComplete;
    }

    public void InitGetServerUrl()
    {
        _serverUrlIdx = 0;
        _tryServerList = null;
        if (_serverUrlList.Count > 0)
        {
            // Fills _tryServerList with the values UtilityEx.GetRandoms returns for the list size;
            // GetNextServerUrl uses them, in order, as list indexes.
            _tryServerList = UtilityEx.GetRandoms(_serverUrlList.Count, _serverUrlList.Count);
        }
    }

    private URL GetNextServerUrl()
    {
        // The bound is the list size, not the length of _tryServerList, so InitGetServerUrl must
        // run first to fill the table.
        if (_serverUrlIdx >= _serverUrlList.Count)
            return null;

        return _serverUrlList[_tryServerList[_serverUrlIdx++]];
    }

    public bool MoveToNextServerUrl()
    {
        Debug.Log("MoveToNextServerUrl");
        lastLoginServerUrl = GetNextServerUrl();
        if (lastLoginServerUrl != null)
        {
            // The chosen server also becomes ConfigManager's selected IP and port.
            ConfigManager.Instance.SelServerIp = lastLoginServerUrl.url;
            ConfigManager.Instance.SelServerPort = lastLoginServerUrl.port;
        }
        return lastLoginServerUrl != null;
    }

    public enum EnumResultError
    {
        NOERROR = 0,
        /// <summary>
        /// OK and NOERROR are both 0, and UNKNOW_ERROR takes the next value, 3.
        /// </summary>
        OK = NOERROR,
        NETWORK_FAILED = 1,
        NOTFIND_404 = 2,
        UNKNOW_ERROR,
    }

    public EnumResultError GetLastError()
    {
        return _lastError;
    }

    public interface IRequestResult
    {
        void ParseResult(WWW http);
        ServerUrlHelp.EnumResultError GetErrorCode();
    }

    public delegate void OnResult(IRequestResult result);

    private IEnumerator RequestURL(string version, URL url, OnResult onResult)
    {
        _bCurRequestComplete = false;
        var requestUrl = string.Format("http://{0}:{1}/res/{2}/config.txt", url.url, staticPort, version);


        WWW httpd = new WWW(requestUrl);
        yield return httpd;

        var result = new RequestURLResult();
        result.ParseResult(httpd);

        if (this != null)
        {
            if (onResult != null)
                onResult(result);
        }

        // _lastError is set before the completion flag, so the polling loop sees this request's
        // result as soon as the flag is true.
        _lastError = result.GetErrorCode();
        _bCurRequestComplete = true;
    }

    private IEnumerator RequestNewUrlListFromCurServerList(MonoBehaviour mono)
    {
        _bRequestComplete = false;
        InitGetServerUrl();
        URL url = GetNextServerUrl();
        while (url != null)
        {
            Debug.Log("RequestNewUrlListFromCurServerList:" + url.url + ",port:" + url.port);
            // No callback is passed, so the outcome reaches the loop only through _lastError.
            mono.StartCoroutine(this.RequestURL(ConfigManager.VersionNumber, url, null));

            // Waits in 0.01-second steps until the current request sets its completion flag.
            while (!_bCurRequestComplete)
            {
                yield return new WaitForSeconds(0.01f);
            }

            // Stops at the first server whose config parsed; otherwise it takes the next index
            // from the table.
            if (_lastError == EnumResultError.NOERROR)
                url = null;
            else
                url = GetNextServerUrl();
        }
        if (_lastError == EnumResultError.NOERROR)
        {
            //一次发现URL可行,就这样简单决定了，时序有些粗糙
            InitGetServerUrl();
            // ParseConfig has replaced the list with the downloaded one, so the table is rebuilt
            // for that list and its first entry becomes the login server.
            MoveToNextServerUrl();

            //存储文件
            Save();
            SaveToDisk();
        }

        _bRequestComplete = true;
    }
    
    class RequestURLResult : IRequestResult
    {
        EnumResultError _error;  //错误分类

        public long UnbindPGID = -1;
        public int UnbindLastServer = -1;

        public RequestURLResult()
        {
        }

        public void ParseResult(WWW http)
        {
            if (http.error == null)
            {
                string txt = http.text;
                // A download that works but has no "urlList" counts as UNKNOW_ERROR; otherwise
                // _error keeps its default, NOERROR.
                if (!ServerUrlHelp.Instance.ParseConfig(txt))
                {
                    _error = EnumResultError.UNKNOW_ERROR;
                }
            }
            else
            {
                // Any error text that contains "404" is classed as NOTFIND_404; every other error
                // counts as a network failure.
                if (http.error.IndexOf("404") >= 0)
                    _error = EnumResultError.NOTFIND_404;
                else
                    _error = EnumResultError.NETWORK_FAILED;
            }

        }

        public EnumResultError GetErrorCode()
        {
            return _error;
        }
    }

}

/// <summary>
/// 摄像机动画
/// </summary>
abstract class CameraAnimBase
{
    /// <summary>
    /// Remaining duration in seconds. It must be set before Play, and Update counts it down to 0.
    /// </summary>
    public float lastTime = 0;

    protected Camera _camera;

    /// <summary>
    /// Set by Play; cleared by the first Update that finds lastTime at or below 0.
    /// </summary>
    protected bool _bStart;

    public CameraAnimBase(Camera camera)
    {
       _camera = camera;
    }

    public abstract void Play();

    public abstract void Update(float dt);

    public bool IsPlaying()
    {
        return _bStart;
    }
}

/// <summary>
/// 摄像机缩放动画
/// </summary>
class CameraAnimScale : CameraAnimBase
{
    public float targetSize;
    public AnimationCurve curve;

    private float _speed;
    private float _from;
    private float _amountPerDelta;
    private float _factor;

    public CameraAnimScale(Camera camera) : base(camera)
    {
    }

    public override void Play()
    {
        _bStart = true;
        _from = _camera.orthographicSize;
        // Makes _factor go from 0 to 1 over the duration. For example, size 5 to target 3 with
        // lastTime 2 gives _amountPerDelta 0.5 and _speed -1 per second. When lastTime is 0 or
        // less, Update stops before either value is used.
        _amountPerDelta = Mathf.Abs(lastTime > 0 ? 1 / lastTime : 1000);
        _factor = 0;
        _speed = (this.targetSize - _camera.orthographicSize) / lastTime;
    }

    public override void Update(float dt)
    {
        if (!_bStart)
            return;

        if (lastTime <= 0)
        {
            _bStart = false;
            return;
        }

        // Clamping the final step makes the total elapsed time equal the duration. For example,
        // with 0.01 s left and dt 0.016, dt becomes 0.01, and linear mode lands on the target.
        if (lastTime < dt)
            dt = lastTime;

        lastTime -= dt;

        if (curve != null)
        {
            _factor += _amountPerDelta * dt;
            float factor = curve.Evaluate(_factor);
            // With a curve, the size is a blend of the start size and the target, weighted by the
            // curve's value at the elapsed fraction.
            _camera.orthographicSize = _from * (1 - factor) + targetSize * factor;
        }
        else
        {
            _camera.orthographicSize += _speed * dt;
        }
    }
}

/// <summary>
/// 摄像机位置动画
/// </summary>
class CameraAnimTrans : CameraAnimBase
{
    public Vector3 targetPos;

    private float _speed;
    private Vector3 _dir;

    public CameraAnimTrans(Camera camera) : base(camera)
    {
    }

    public override void Play()
    {
        _bStart = true;
        Vector3 currentPos = _camera.transform.position;
        Vector3 dir = targetPos - currentPos;
        float dist = dir.magnitude;
        // For example, moving from (0,0,0) to (3,4,0) with lastTime 2 gives a distance of 5 and a
        // speed of 2.5 per second along the unit direction.
        _speed = dist / lastTime;
        _dir = dir.normalized; //单位向量
    }

    public override void Update(float dt)
    {
        if (!_bStart)
            return;

        if (lastTime <= 0)
        {
            _bStart = false;
            return;
        }

        if (lastTime < dt)
            dt = lastTime;

        lastTime -= dt;
        Vector3 deltaPos = _dir * (_speed * dt);
        // Each step is added to the current position, so moving the camera elsewhere during the
        // animation shifts where it ends.
        Vector3 newPos = _camera.transform.position + deltaPos;
        _camera.transform.position = newPos;
    }
}
