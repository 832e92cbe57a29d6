/// <summary>
/// Lazily created singleton that fills an AutoGenerate.DataParserHelper.DataManager with table data
/// and activity quest data. LoadData(mono) walks DownloadDataManager's list, takes each entry's
/// cached bytes or downloads them through the RequestData coroutine, passes the bytes through
/// BufferBite.DebiteBuffer and FillZipTool.UnZipBytes, and parses them by path. The parameterless
/// LoadData does the same from two Resources assets. RequestData reports back through the shared
/// fields _bCurRequestComplete, _downloadBytes and _lastError, which the caller polls; callers in
/// turn poll IsLoadComplete and read tables through Manager.
/// </summary>
[System.Serializable]
public class CharacterDefineData
{
	/// <summary>
	/// volatile so the double-checked lock in Instance hands other threads a fully built object.
	/// </summary>
	private static volatile CharacterDefineData _instance;

	private static readonly object Lock = new object();

	public static CharacterDefineData Instance
	{
		get
		{
			if (CharacterDefineData._instance == null)
			{
				lock (CharacterDefineData.Lock)
				{
					// Checked again inside the lock so two threads passing the first check
					// together create only one instance.
					if (CharacterDefineData._instance == null)
					{
						CharacterDefineData._instance = new CharacterDefineData();
					}
				}
			}
			return CharacterDefineData._instance;
		}
	}

	public AutoGenerate.DataParserHelper.DataManager Manager
	{
		get
		{
			return this._dataManager;
		}
	}

	public byte[] activityQuestDataBytes;

	private AutoGenerate.DataParserHelper.DataManager _dataManager;

	public bool needUpdateActivityQuestData;

	private bool _loadComplete;

	/// <summary>
	/// Handshake with RequestData; only one request is in flight at a time because LoadData waits
	/// for each.
	/// </summary>
	private bool _bCurRequestComplete;

	private byte[] _downloadBytes;

	private ServerUrlHelp.EnumResultError _lastError;

	private CharacterDefineData()
	{
	}

	public bool IsLoadSucess()
	{
		// _lastError is written only by RequestData, so after the parameterless LoadData this
		// reflects the last network request, if any.
		return this._lastError == ServerUrlHelp.EnumResultError.NOERROR;
	}

	public System.Collections.IEnumerator LoadData(UnityEngine.MonoBehaviour mono)
	{
		UnityEngine.Debug.Log("LoadData , total count:" + DownloadDataManager.Instance.DownloadList.Count);
		foreach (DownloadDataManager.DownloadData current in DownloadDataManager.Instance.DownloadList)
		{
			UnityEngine.Debug.Log("find data:" + current);
		}
		UtilityEx.StartCount();
		this._loadComplete = false;
		// A fresh DataManager replaces the old one on every run, so earlier tables are dropped
		// even if this run stops part way.
		this._dataManager = new AutoGenerate.DataParserHelper.DataManager();
		int num;
		for (int i = 0; i < DownloadDataManager.Instance.DownloadList.Count; i = num + 1)
		{
			DownloadDataManager.DownloadData downloadData = DownloadDataManager.Instance.DownloadList[i];
			UnityEngine.Debug.Log("load data:" + downloadData);
			byte[] array = null;
			if (downloadData.IsValid())
			{
				array = downloadData.data;
			}
			if (array == null)
			{
				// StartCoroutine runs RequestData up to its first yield before returning, so
				// _bCurRequestComplete is already false when the loop below tests it.
				mono.StartCoroutine(this.RequestData(ConfigManager.VersionNumber, ServerUrlHelp.Instance.lastLoginServerUrl, downloadData.path));
				while (!this._bCurRequestComplete)
				{
					yield return new UnityEngine.WaitForSeconds(0.01f);
				}
				if (this._lastError != ServerUrlHelp.EnumResultError.NOERROR)
				{
					UnityEngine.Debug.LogWarning("load error!" + downloadData.path);
					this._loadComplete = true;
					// A failed download ends the load here with _loadComplete true, leaving later
					// entries unloaded and skipping the save.
					yield break;
				}
				array = this._downloadBytes;
			}
			if (array != null)
			{
				downloadData.data = array;
				// Only these two paths are parsed; other entries are fetched and stored but not
				// read here.
				if (downloadData.path == "tableDataBytes")
				{
					byte[] bytes = FillZipTool.UnZipBytes(BufferBite.DebiteBuffer(array, "DATA_KEY_PLACEHOLDER"), string.Empty);
					using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(bytes))
					{
						this._dataManager.LoadFromStream(memoryStream);
					}
				}
				else if (downloadData.path == "activityQuestDataBytes")
				{
					byte[] bytes = FillZipTool.UnZipBytes(BufferBite.DebiteBuffer(array, "DATA_KEY_PLACEHOLDER"), string.Empty);
					using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(bytes))
					{
						// Both readers consume one stream in turn, so the quest definitions must
						// precede the targets in the payload.
						this._dataManager.ActivityQuestDefineData.DeSerialize(memoryStream);
						this._dataManager.ActivityQuestTargetDefineData.DeSerialize(memoryStream);
					}
				}
			}
			num = i;
		}
		UtilityEx.EndCount("Load And Unzip CharacterDefineData");
		UtilityEx.StartCount();
		// If every entry had cached bytes, no request ran and _lastError still holds the previous
		// request's result, which decides this save.
		if (this._lastError == ServerUrlHelp.EnumResultError.NOERROR)
		{
			ServerUrlHelp.Instance.Save();
			ServerUrlHelp.Instance.SaveToDisk();
		}
		UtilityEx.EndCount("Save ServerUrlHelp.");
		this._loadComplete = true;
		UnityEngine.Debug.Log("loadComplete!");
		yield return new UnityEngine.WaitForSeconds(0.01f);
		yield break;
	}

	/// <summary>
	/// Same parsing as LoadData(mono) but from Resources; a missing asset only logs a warning, and
	/// _lastError is not touched.
	/// </summary>
	public System.Collections.IEnumerator LoadData()
	{
		UnityEngine.Debug.Log("LoadData ...");
		this._loadComplete = false;
		string fileName = "DataBase/tableDataBytes";
		UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load(fileName) as UnityEngine.TextAsset;
		if (textAsset != null)
		{
			this._dataManager = new AutoGenerate.DataParserHelper.DataManager();
			byte[] bytes = FillZipTool.UnZipBytes(BufferBite.DebiteBuffer(textAsset.bytes, "DATA_KEY_PLACEHOLDER"), string.Empty);
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(bytes);
			this._dataManager.LoadFromStream(memoryStream);
			memoryStream.Close();
		}
		else
		{
			UnityEngine.Debug.LogWarning("LoadData() opening file failed: " + fileName);
		}
		fileName = "DataBase/Activation/activityQuestDataBytes";
		textAsset = (UnityEngine.Resources.Load(fileName) as UnityEngine.TextAsset);
		if (textAsset != null)
		{
			byte[] bytes = FillZipTool.UnZipBytes(BufferBite.DebiteBuffer(textAsset.bytes, "DATA_KEY_PLACEHOLDER"), string.Empty);
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(bytes);
			this._dataManager.ActivityQuestDefineData.DeSerialize(memoryStream);
			this._dataManager.ActivityQuestTargetDefineData.DeSerialize(memoryStream);
			memoryStream.Close();
		}
		else
		{
			UnityEngine.Debug.LogWarning("LoadData() opening file failed: " + fileName);
		}
		this._loadComplete = true;
		UnityEngine.Debug.Log("loadComplete!");
		yield return new UnityEngine.WaitForSeconds(0.01f);
		yield break;
	}

	private System.Collections.IEnumerator RequestData(string version, ServerUrlHelp.URL url, string path)
	{
		this._bCurRequestComplete = false;
		this._downloadBytes = null;
		string requestUrl = string.Format("http://{0}:{1}/res/{2}/{3}", new object[]
		{
			url.url,
			ServerUrlHelp.staticPort,
			version,
			path
		});
		UnityEngine.WWW httpd = new UnityEngine.WWW(requestUrl);
		yield return httpd;
		// Reset only after the response arrives, so while a request is in flight the previous
		// result is still visible.
		this._lastError = ServerUrlHelp.EnumResultError.NOERROR;
		if (httpd.error == null)
		{
			this._downloadBytes = httpd.bytes;
			// Called once per successful download, so a run with several missing entries calls it
			// several times.
			ServerUrlHelp.Instance.UpdateNewDataTableVersion();
			UnityEngine.Debug.Log("download data zip size: " + this._downloadBytes.Length);
		}
		else
		{
			// Any error text containing "404" counts as not found; every other error is a network
			// failure.
			if (httpd.error.IndexOf("404") >= 0)
			{
				this._lastError = ServerUrlHelp.EnumResultError.NOTFIND_404;
			}
			else
			{
				this._lastError = ServerUrlHelp.EnumResultError.NETWORK_FAILED;
			}
			UnityEngine.Debug.LogWarning("RequestData failed!!! :" + requestUrl + httpd.error);
		}
		// Set last so the polling loop sees the bytes and error already written.
		this._bCurRequestComplete = true;
		yield break;
	}

	public bool IsLoadComplete()
	{
		return this._loadComplete;
	}
}
