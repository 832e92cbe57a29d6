using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using Rudp;
class MessageSender{
	const bool _useBufferEater  = true;
	
	/// <summary>
	/// Integer mirrors of NetMsgSenderState. The state field itself uses the enum.
	/// </summary>
	public const int STATE_FREE = 0;
	public const int STATE_SENDING = 1;
	public const int STATE_SENDFAIL = 2;
	public const int STATE_FINAL_FAIL = 3;
	public const int STATE_WAITING = 4;
	public int Index = -1;
	private static string url {
		get {
			return ConfigManager.Instance.ServerUrl;
		}
	}
	public byte[] msg;
	public enum NetMsgSenderState{
		STATE_FREE = 0,
		STATE_SENDING = 1,
		STATE_SENDFAIL = 2,
		STATE_FINAL_FAIL = 3,
		STATE_WAITING = 4,
	}
	

	/// <summary>
	/// Starts at the enum default, STATE_FREE, so a new sender is immediately usable. After a
	/// failure it stays STATE_SENDFAIL until a later send succeeds.
	/// </summary>
	NetMsgSenderState state;
	
	public NetMsgSenderState getState()
	{
		return state;
	}
	
	/// <summary>
	/// Reset to 0 by both entry points and raised by one for each failed request. ReSendMessage
	/// does not reset it, so retries accumulate.
	/// </summary>
	int _failtimes;
	public int failTimes{
		get{return _failtimes;}
	}
	
	NetMessageCenter._OnSendingSuccess _onSuccess;
	
	NetMessageCenter._OnSendingFail _onFail;
	
	public void Clean()
	{
		_onSuccess = null;
		_onFail = null;
	}
	
	/// <summary>
	/// Clones the input so later reuse of the caller's buffer cannot change what gets sent. The log
	/// line reads the byte at MESSAGE_HEAD_LENGTH, so logging needs a message longer than the
	/// header.
	/// </summary>
	public void PushMessageAndWaitToSend(byte[] httpMsg, NetMessageCenter._OnSendingSuccess onsuccess, NetMessageCenter._OnSendingFail onfail)
	{
		_failtimes = 0;
		
		_onSuccess = onsuccess;
		_onFail = onfail;
		
		msg = (byte[])httpMsg.Clone();
		
		state = NetMsgSenderState.STATE_WAITING;
		if (NetMessageCenter.enableConnectLog)
			Debug.Log("wait to send "+Index+" first msg: "+httpMsg[NetMessageCenter.MESSAGE_HEAD_LENGTH]);
	}

    /// <summary>
    /// Reposts the bytes stored by an earlier push or send. Results are reported through the
    /// callbacks stored at that time.
    /// </summary>
    public IEnumerator ReSendMessage(NetMessageCenter._OnSendingSuccess onsuccess, NetMessageCenter._OnSendingFail onfail)
	{
		PlayerNetStateManager.RecordToServerHeartBeatTime();
		if (NetMessageCenter.enableConnectLog)
			Debug.Log("try to send msg, len: "+msg.Length + " first: "+msg[NetMessageCenter.MESSAGE_HEAD_LENGTH]);

		byte[] biteBytes = BufferBite.BiteBuffer(msg,NetMessageCenter.NetBytes );
		WWW httpwww = new WWW(url, biteBytes);
		state = NetMsgSenderState.STATE_SENDING;
		yield return httpwww;
		if (httpwww.error != null) {
			
			if (NetMessageCenter.enableImportantLog)
				Debug.Log("error: "+httpwww.error);
			_failtimes++;
			state = NetMsgSenderState.STATE_SENDFAIL;
			
			// On a 502 or 403 the fail callback is not called here. It is deferred to the message
			// box button through DelServerMaintaince.
			if (httpwww.error.Contains("502") || httpwww.error.Contains("403")){
				string hint = Localization.instance.Get("SERVER_MAINTAIN");
		        MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("UPGRADE_NOTE"), hint, Localization.instance.Get(
					"REMINDER_OK"), string.Empty, new ItemButton.OnButtonIdxPressedDelegate(DelServerMaintaince), 1, MessageBoxManager.MessageBoxType.OkCancel);
			}
			else
			if (_onFail != null)
				_onFail(_failtimes);
		}
		else
		{
			if (NetMessageCenter.enableConnectLog)
			{
				Debug.Log(Index + " success " + getState());
			}
			byte[] returnBytes = BufferBite.DebiteBuffer(httpwww.bytes, NetMessageCenter.NetBytes);
			if (_onSuccess != null)
				_onSuccess(returnBytes);
			// FREE is set only after the success callback runs. Code inside the callback therefore
			// still sees this sender as SENDING.
			state = NetMsgSenderState.STATE_FREE;
		}
        

	}
	
	void DelServerMaintaince(int idx)
	{
		if (_onFail != null)
			_onFail(_failtimes);
	}
		
	/// <summary>
	/// Same flow as ReSendMessage, but it first stores a fresh copy and new callbacks and restarts
	/// the failure count at 0.
	/// </summary>
	public IEnumerator ExecuteSendMessage(byte[] httpMsg, NetMessageCenter._OnSendingSuccess onsuccess, NetMessageCenter._OnSendingFail onfail)
	{
		PlayerNetStateManager.RecordToServerHeartBeatTime();
		
		_failtimes = 0;
		
		_onSuccess = onsuccess;
		_onFail = onfail;
		
		msg = (byte[])httpMsg.Clone();
		if (NetMessageCenter.enableConnectLog)
			Debug.Log("try to send msg, len: "+httpMsg.Length + " first: "+httpMsg[NetMessageCenter.MESSAGE_HEAD_LENGTH] + ",to:"+url);
		
		byte[] biteBytes = BufferBite.BiteBuffer(msg,NetMessageCenter.NetBytes);
		
		WWW httpwww = new WWW(url, biteBytes);
		state = NetMsgSenderState.STATE_SENDING;
		yield return httpwww;
		if (httpwww.error != null) {			
			if (NetMessageCenter.enableImportantLog)
				Debug.Log("error: "+httpwww.error);
			_failtimes++;
			state = NetMsgSenderState.STATE_SENDFAIL;
			
			// For these errors it fetches the maintenance URL. If that fetch fails, the failure is
			// handled like any other. If it succeeds, its text becomes the maintenance notice, and
			// the fail callback waits for the box button.
			if (httpwww.error.Contains("502") || httpwww.error.Contains("403") ||
				httpwww.error.Contains("FileNotFoundException"))
			{
				string mainaddress = ConfigManager.Instance.ServerMaintainUrl;
				WWW maintainWww = new WWW(mainaddress);
				yield return maintainWww;
				if(maintainWww.error != null)
				{
					OnWWWFailed();
				}
				else
				{
					ShowServerMaintain(maintainWww.text);
				}
			}
			else
				OnWWWFailed();
		}
		else
		{
			if (NetMessageCenter.enableConnectLog)
			{
				Debug.Log(Index + " success " + getState());
				Debug.Log("length : "+httpwww.bytes.Length);
			}
			byte[] returnBytes = BufferBite.DebiteBuffer(httpwww.bytes, NetMessageCenter.NetBytes);
			if (_onSuccess != null)
				_onSuccess(returnBytes);
			state = NetMsgSenderState.STATE_FREE;
		}
        

	}
	/// <summary>
	/// Uses the server-supplied text when it is non-empty, and otherwise the localized
	/// SERVER_MAINTAIN string.
	/// </summary>
	private void ShowServerMaintain(string content = "")
	{
		string hint = Localization.instance.Get("SERVER_MAINTAIN");
		if(false == string.IsNullOrEmpty(content))
		{
			hint = content;
		}
		
        MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("UPGRADE_NOTE"), hint, Localization.instance.Get(
			"OKAY"), string.Empty, new ItemButton.OnButtonIdxPressedDelegate(DelServerMaintaince), 1, MessageBoxManager.MessageBoxType.OkCancel);
	}
	private void OnWWWFailed()
	{
		if (_onFail != null)
				_onFail(_failtimes);
	}
	
	public static void logBytes(byte[] bytes)
	{
		logBytes(bytes, bytes.Length);
	}
	
	/// <summary>
	/// Dumps bytes in decimal, ten per line, each line prefixed with its starting index. For
	/// example, len 25 gives lines starting "0:", "10:" and "20:". len is clamped to the array
	/// length.
	/// </summary>
	public static void logBytes(byte[] bytes, int len)
	{
		if (NetMessageCenter.enableConnectLog)
			Debug.Log("msg len : "+len+", "+bytes.Length);
		if (len > bytes.Length)
			len = bytes.Length;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(0+":   ");
		int sepcount = 0;
		for(int i=0; i<len; i++)
		{
			if (sepcount == 10)
			{
				sb.Append("\r\n"+i+":   ");
				sepcount = 0;
			}
			sb.Append(bytes[i]);
			sb.Append(" ");
			sepcount++;
		}
		if (NetMessageCenter.enableConnectLog)
			Debug.Log(sb.ToString());
	}
}
