/*
 * Batches outgoing game messages and sends them over HTTP one request at a time. A singleton
 * component owns a ring of 50 buffers, each paired with a MessageSender. Each buffer reserves a
 * 12-byte header holding a message count and a send timestamp. AddMessage appends to the current
 * buffer, and Flush runs when the count, size or age limit is reached. A flush sends immediately
 * when no request is in flight; otherwise the batch is parked as WAITING. Each success callback
 * decodes the reply into MsgRetransmission and starts the next parked batch. Failures beyond the
 * retry limit shut the center down until Restart.
 */
using UnityEngine;
using System.Collections.Generic;
using Rudp;
using Message;
		
public class NetMessageCenter : MonoBehaviour
{
    /// <summary>
    /// A flush is forced once the current buffer holds more than 128 KB of readable bytes.
    /// </summary>
    const int MAX_LENGTH = 128 * 1024;    
    /// <summary>
    /// Header layout: the Int16 message count is at offset 2 and the Int64 send time at offset 4,
    /// ending at byte 12. Message bodies start after it.
    /// </summary>
    public const int MESSAGE_HEAD_LENGTH = 12;
    const int MESSAGE_TYPE_INDEX = 0;
    const int MESSAGE_COUNT_INDEX = 2;
    const int MESSAGE_NOWTIME_INDEX = 4;
    const int MAX_BUFFER_COUNT = 50;
	public static bool enableLog = false;
	
	const string _netByteString = "YOUR_NET_KEY";
	
	/// <summary>
	/// Passed to BufferBite both when wrapping requests and when unwrapping replies, so the two
	/// directions use the same value.
	/// </summary>
	public static string NetBytes
	{
		get
		{
			return _netByteString;
		}
	}
	
	/// <summary>
	/// Pending messages keyed by uid and type. They are drained into the current buffer ahead of
	/// any new message or flush.
	/// </summary>
	readonly List<CachedMsg> cachedMsgs = new List<CachedMsg>();
	
	
	public static bool enableConnectLog = false;
	public static bool enableImportantLog = false;
        
	RudpBuffer[] bufs;
	/// <summary>
	/// Buffer currently being filled. It always points at a buffer whose sender was FREE when
	/// chosen, unless allSenderIsBusy is set.
	/// </summary>
	int currentBufIndex = 0;
	/// <summary>
	/// Index of the sender whose request is in flight, or -1 when nothing is being sent. Flush
	/// sends directly only when this is -1.
	/// </summary>
	int oldestSendingBufIndex = -1;
	MessageSender[] senders;
	MsgRetransmission retransmission;
	long lastSendTime = 0;
	NetMsgCenterState state;
	_OnSendingSuccess _onsuccess;
	_OnSendingFail _onFail;

    public enum NetMsgCenterState{
        working = 0,
        shutDown = 2,
    }
        
    public delegate void _OnSendingFail(int failTime);
    
    public delegate void _OnSendingSuccess(byte[] data);
	
	static NetMessageCenter instance;
	
	static GameObject s_object;
    /// <summary>
    /// Creates the host GameObject on first access and runs init. AddComponent triggers Awake while
    /// instance is still null, so this first component is not destroyed as a duplicate.
    /// </summary>
    public static NetMessageCenter Instance
    {
        get{
            if (instance == null){
				
				s_object = new GameObject("_NetMessageCenter");
                instance = s_object.AddComponent<NetMessageCenter>();
                instance.init();
            }
            return instance;
        }
    }
    
	public void Awake(){
		if (instance != null)
		{
			DestroyImmediate(gameObject);			
		}
		DontDestroyOnLoad(gameObject);
	}
	
	void OnDestroy()
	{
		Clean();
	}
	
	/// <summary>
	/// Requires init to have run, because it walks senders. Setting bufs to null makes IsOK false
	/// until init runs again.
	/// </summary>
	void Clean()
	{
		_onsuccess = null;
		_onFail = null;
		foreach(MessageSender s in senders)
		{
			s.Clean();
		}	
		cachedMsgs.Clear();
		bufs = null;
	}
    
    public bool IsOK()
    {
        return state != NetMsgCenterState.shutDown && bufs != null;
    }
    
    private void ShurtDown()
    {
		ShurtDown(Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT") );
    }
    
    /// <summary>
    /// Marks the center shut down, so IsOK turns false and later adds and flushes are ignored until
    /// Restart. It also flags the record data as not prepared and shows a connection-lost box.
    /// </summary>
    public void ShurtDown(string str, string title = null)
    {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		NativeBridges.LogEventWithParam(UserLogEventDefine.NET_ERROR, dic);
		
		if (title == null) {
			title = Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_TITLE");	
		}
		
		if (enableImportantLog)
       	 	Debug.LogWarning("on network shurt down!!!");
        state = NetMsgCenterState.shutDown;
        RecordManager.Instance().SetDataNotPrepare();
        MessageBoxManager.Instance.OpenMessageBoxOkCancel(title,str, Localization.instance.Get(
            "REMINDER_OK"), string.Empty, new ItemButton.OnButtonIdxPressedDelegate(Level.ShutDownCallBack), 1, MessageBoxManager.MessageBoxType.OkCancel);
    }

    /// <summary>
    /// Flush runs before Clean so a pending batch gets a send attempt. After a shutdown, Flush
    /// returns immediately because IsOK is false.
    /// </summary>
    public void Restart()
	{
        Flush();
		Clean();
		if (enableImportantLog)
			Debug.LogWarning("on network restart!!!");
		init();
	}
	
	/// <summary>
	/// True only when every sender is FREE. A sender left in SENDFAIL or WAITING keeps this false.
	/// </summary>
	public bool IsAllMsgReceived()
	{
		foreach(MessageSender s in senders)
		{
			if (s.getState() != MessageSender.NetMsgSenderState.STATE_FREE)
				return false;
		}
        
		return true;
	}
	
	int FailedMessagedCount = 0;
	readonly GcSimpleMessage[] FailedMessageArray = new GcSimpleMessage[64];
	/// <summary>
	/// Time-based flush. Queued messages are sent once NET_MESSAGE_MAX_STORE_TIME (60000 ms) has
	/// passed since the last send.
	/// </summary>
	void Update ()
	{
		if (GetIngameMessageCount() > 0 && TimerManager.GetPassedTimeByMillisecondSafe(lastSendTime)>RhttpConfig.NET_MESSAGE_MAX_STORE_TIME) {
			Flush();		
		}
	}
	
	/// <summary>
	/// Static, so it survives Restart and init. Once a player-quit message is queued, every message
	/// is dropped until a login-by-token message arrives.
	/// </summary>
	static bool IsInquiteState = false;
	/// <summary>
	/// Set when a flush leaves no FREE sender to fill next. The next Flush must then find one
	/// before sending.
	/// </summary>
	bool allSenderIsBusy;
		
	/// <summary>
	/// Each buffer's reader and writer indexes start after the header, so messages are appended
	/// behind it. The header fields are written in place with the absolute Set calls.
	/// </summary>
	void init()
	{
		PlayerNetStateManager.getInstance().ResetNetState();
		lastSendTime = TimerManager.GetMillisecondFromNow();
        state = NetMsgCenterState.working;	
		bufs = new RudpBuffer[MAX_BUFFER_COUNT];
		senders = new MessageSender[MAX_BUFFER_COUNT];
		for(int i=0; i<MAX_BUFFER_COUNT; i++)
		{
			RudpBuffer buf = RudpBuffers.DynamicBuffer(RhttpConfig.LITTLE_ENDIAN, RhttpConfig.NET_MESSAGE_BUFF_INIT_LENGTH);
			buf.WriterIndex = MESSAGE_HEAD_LENGTH;
			buf.ReaderIndex = MESSAGE_HEAD_LENGTH;
			bufs[i] = buf;
			senders[i] = new MessageSender();
			senders[i].Index = i;
		}
		_onsuccess = new _OnSendingSuccess(OnSendingSuccess);
		_onFail = new _OnSendingFail(OnSendingFail);
		currentBufIndex = 0;
		oldestSendingBufIndex = -1;
		retransmission = new MsgRetransmission();
	}
	
	public void RecordCurrentSeverTime()
	{
		lastSendTime = TimerManager.GetMillisecondFromNow();
	}
	
	public void SendMessageImmediately(object obj)
	{
		if (!IsOK())
			return;
		if (obj == null)
			return;
		AddMessage(obj);
		Flush();
	}
	
	public void DebugDeleteAllMessage()
	{
		init();
	}
	
	/// <summary>
	/// Keeps only the latest message per uid and type, in its original position. For example, two
	/// updates for uid 7 of the same type leave one entry holding the second. obj must be an
	/// AbstractNetMessage that implements IInGameMessage, or the cast fails.
	/// </summary>
	public void CachedAddMessage(int uid,object obj)
	{
		if (!IsOK())
			return;
		for(int i=0; i<cachedMsgs.Count; i++)
		{
			CachedMsg msg = cachedMsgs[i];
			if(msg.uid == uid && (obj as IInGameMessage).Type == msg.msg.Type)
			{
				cachedMsgs[i] = new CachedMsg();
				cachedMsgs[i].uid = uid;
				cachedMsgs[i].msg = (AbstractNetMessage)obj;
				return;			
			}
		}
		CachedMsg msgt = new CachedMsg();
		msgt.uid = uid;
		msgt.msg = (AbstractNetMessage)obj;
		cachedMsgs.Add(msgt);
	}
	
	void CheckCachedMessage()
	{
		for(int i=0; i<cachedMsgs.Count; i++)
		{
			AddMessageUnsafe(cachedMsgs[i].msg);
		}
		cachedMsgs.Clear();
	}
	
	/// <summary>
	/// Cached messages are written first so they precede this one. Reaching 1000 messages or more
	/// than 128 KB in the current buffer triggers an immediate Flush.
	/// </summary>
	public void AddMessage(object obj)
	{
		if (!IsOK())
			return;
		CheckCachedMessage();

		AddMessageUnsafe(obj);
			
		RudpBuffer sendingBuf = bufs[currentBufIndex];
		int sendingBufByteLen = sendingBuf.ReadableBytes;

		if ((GetIngameMessageCount() >= RhttpConfig.NET_MESSAGE_MAX_STORE_COUNT_TO_SEND) || (sendingBufByteLen > MAX_LENGTH))
        {
            Flush();
		}				
	}
	
    /// <summary>
    /// Each message is written as an Int16 type, an Int32 session id and then its body, and the
    /// header count goes up by one. A quit message is itself written before the quit state starts
    /// dropping others. A login message clears the quit state before the check, so the login is
    /// sent.
    /// </summary>
    private void AddMessageUnsafe(object obj)
    {

        IInGameMessage InGameMsgObj = obj as IInGameMessage;
        if (InGameMsgObj == null)
        {
            Debug.LogError("cannot encode message " + obj);
            return;
        }
        if (InGameMsgObj.Type == MessageType.CG_LOGIN_BY_TOKEN)
            IsInquiteState = false;

        if (IsInquiteState)
        {
            Debug.LogWarning("add message " + InGameMsgObj.Type + " when quite ,ingore");
            return;
        }

        if (InGameMsgObj.Type == MessageType.CG_PLAYER_QUIT)
            IsInquiteState = true;

        RudpBuffer sendingBuf = bufs[currentBufIndex];

        if (enableLog)
            Debug.Log("add msg:" + InGameMsgObj.Type + "' ");

        sendingBuf.WriteInt16(InGameMsgObj.Type);
        sendingBuf.WriteInt32(MapDataCollection.SessionId);
        InGameMsgObj.Write(sendingBuf);
        AddIngameMessageCount();
    }
		
	private void AddIngameMessageCount()
	{
		RudpBuffer buf = bufs[currentBufIndex];
		buf.SetInt16(MESSAGE_COUNT_INDEX, (short)(buf.GetInt16(MESSAGE_COUNT_INDEX) + 1));
	}
	
	private void SetIngameMessageCount(int value)
	{
		RudpBuffer buf = bufs[currentBufIndex];
		buf.SetInt16(MESSAGE_COUNT_INDEX, (short)value);
	}
	
	private void SetNowTime2MessageBuf()
	{
		long nowTime = TimerManager.GetMillisecondFromNow();
		RudpBuffer buf = bufs[currentBufIndex];		
		buf.SetInt64(MESSAGE_NOWTIME_INDEX, nowTime);	
	}
	
	private int GetIngameMessageCount()
	{
        if (bufs == null)
        {
            return 0;
        }
        else
        {
            RudpBuffer buf = bufs[currentBufIndex];
            return buf.GetInt16(MESSAGE_COUNT_INDEX);
        }
	}
	
	/// <summary>
	/// Drains the cache and returns when there is nothing to send. After that it secures a FREE
	/// sender, then either sends now or parks the batch behind the request in flight.
	/// </summary>
	public void Flush()
	{
        if (!IsOK())
            return;
        
		CheckCachedMessage();
        
		if (GetIngameMessageCount() == 0)
			return;
		
		if (allSenderIsBusy) {
			// The current buffer's sender was busy. The code looks for a free one and swaps buffer
			// objects so the pending data sits at the free sender's index. moveCurrentBufIndex
			// resets the indexes and count of each buffer it probes, which can include this one
			// when it wraps around. That is why the writer index and count are saved first and
			// restored.
			int busyBufIndex = currentBufIndex;
			RudpBuffer pendingBuf = bufs[busyBufIndex];
			int pendingWriterIndex = pendingBuf.WriterIndex;
			int pendingCount = GetIngameMessageCount();
			bool newSenderFound = moveCurrentBufIndex();
			if (newSenderFound) {
				bufs[busyBufIndex] = bufs[currentBufIndex];
				bufs[currentBufIndex] = pendingBuf;
				pendingBuf.WriterIndex = pendingWriterIndex;
				pendingBuf.ReaderIndex = MESSAGE_HEAD_LENGTH;
				SetIngameMessageCount(pendingCount);
			}
			// No sender is free after a full scan, so the center shuts down instead of overwriting
			// in-flight data.
			if (!newSenderFound) {
				if (enableImportantLog)
					Debug.LogError("requist http failed for too much times");
                for (int i = 0; i < MAX_BUFFER_COUNT; i++)
                    if (enableImportantLog)
                        Debug.Log("buffer " + i + ": state: " + senders[i].getState());
                ShurtDown();
				return;
			}
		}
        if (IsAllPreMessageSendFinsh())
        {
            if (enableImportantLog)
                Debug.Log("do flush " + currentBufIndex + " " + oldestSendingBufIndex);
            execFlush();
        }
        else
        {
            if (enableImportantLog)
                Debug.Log("wait to flush " + currentBufIndex + " " + oldestSendingBufIndex);
            pushMessageAndWaitToSend();
        }

		lastSendTime = TimerManager.GetMillisecondFromNow();
	}
    
    private void execFlush()
    {
        SetNowTime2MessageBuf();
        RudpBuffer sendingBuf = bufs[currentBufIndex];
        
        byte[] bytes = sendingBuf.getDataBytes();

        if (enableConnectLog)
            Debug.Log("sending use sender index : " + currentBufIndex);

        // Records the send time in the header, copies the bytes and starts the send coroutine.
        // This sender then becomes the in-flight one.
        StartCoroutine(senders[currentBufIndex].ExecuteSendMessage(bytes, new _OnSendingSuccess(OnSendingSuccess), new _OnSendingFail(OnSendingFail)));
        
		if (oldestSendingBufIndex == -1)
			oldestSendingBufIndex = currentBufIndex;	
		
        // Advances to the next FREE buffer for new messages. If none is found, the next Flush has
        // to look again.
        allSenderIsBusy = !moveCurrentBufIndex();
		
		// Recorded failures are cleared on each send, so lookups only cover results since the
		// latest request.
		clearFailedMessage();
    }
    
    private void pushMessageAndWaitToSend()
    {
        SetNowTime2MessageBuf();
        RudpBuffer sendingBuf = bufs[currentBufIndex];
        
        byte[] bytes = sendingBuf.getDataBytes();

        // Marks the sender WAITING with a copy of the batch. It is posted later by
        // checkThenSendNextMessage when the chain reaches its index.
        senders[currentBufIndex].PushMessageAndWaitToSend(bytes, _onsuccess, _onFail);
        
        allSenderIsBusy = !moveCurrentBufIndex();
    }
    
    /// <summary>
    /// After a success, oldestSendingBufIndex already points at the next parked batch. After a
    /// failure it still points at the failed sender, so that same request is retried.
    /// </summary>
    private void checkThenSendNextMessage()
    {
        if (oldestSendingBufIndex == -1)
            return;
        
		StartCoroutine(senders[oldestSendingBufIndex].ReSendMessage(_onsuccess, _onFail));
		clearFailedMessage();
    }
    
    private bool IsAllPreMessageSendFinsh()
    {
        return oldestSendingBufIndex == -1;
    }
    
    /// <summary>
    /// Probes forward from the current index, wrapping at 50, for a FREE sender. The do-while runs
    /// up to 51 probes, so the starting index is checked again last. Every probed buffer is reset
    /// to an empty body. When nothing is free, the current buffer ends up reset with its count
    /// zeroed, so it starts a fresh batch in place.
    /// </summary>
    private bool moveCurrentBufIndex()
    {
        int countMax = 0;
       	int preCurrentBufIndex = currentBufIndex;
        bool found = false;
        do
        {
        	preCurrentBufIndex++;
            if (preCurrentBufIndex >= MAX_BUFFER_COUNT)
            {
            	preCurrentBufIndex = 0;
            }

            bufs[preCurrentBufIndex].WriterIndex = MESSAGE_HEAD_LENGTH;
            bufs[preCurrentBufIndex].ReaderIndex = MESSAGE_HEAD_LENGTH;
            
            if (senders[preCurrentBufIndex].getState() == MessageSender.NetMsgSenderState.STATE_FREE)
            {
                found = true;
                break;
            }
        } while(countMax++ < MAX_BUFFER_COUNT);
        if (found)
        {
            currentBufIndex = preCurrentBufIndex;
			SetIngameMessageCount(0);
        }
        else
        {
			SetIngameMessageCount(0);
        }
		
		return found;
    }
	
	/// <summary>
	/// Treats the next index as the next parked batch. A FREE sender there means nothing is
	/// waiting, so the in-flight marker becomes -1.
	/// </summary>
	private void moveOldestSendingBufIndex()
	{
		if (oldestSendingBufIndex == -1)
		{
			oldestSendingBufIndex = -1;
            return;
		}
		
		oldestSendingBufIndex++;
		
		if (oldestSendingBufIndex >= MAX_BUFFER_COUNT)
		{
			oldestSendingBufIndex = 0;	
		}			
		
		if (senders[oldestSendingBufIndex].getState() == MessageSender.NetMsgSenderState.STATE_FREE)
		{
			oldestSendingBufIndex = -1;
		}
	}

	private static byte[] debug_lastMsgData = null;
    
    /// <summary>
    /// The chain is advanced before decoding, so any message a handler sends during decoding sees
    /// the updated in-flight state. An empty reply skips decoding.
    /// </summary>
    public void OnSendingSuccess(byte[] data)
	{
		moveOldestSendingBufIndex();
		if (data.Length > 0)
		{
			DecodeFromBuf(new ByteRudpBuffer(RhttpConfig.LITTLE_ENDIAN, data));
		}
		checkThenSendNextMessage();
	}
	
	/// <summary>
	/// Gives up once failTime reaches NET_MESSAGE_MAX_RE_SEND_TIMES. With the configured 1, the
	/// first failure of a fresh send already gives 1 and shuts down.
	/// </summary>
	public void OnSendingFail(int failTime)
	{
		if (failTime >= RhttpConfig.NET_MESSAGE_MAX_RE_SEND_TIMES ){
			if (enableImportantLog)
				Debug.LogError("re send for "+RhttpConfig.NET_MESSAGE_MAX_RE_SEND_TIMES+" times, then fail");
			ShurtDown();
		}else
			checkThenSendNextMessage();
	}
	
	/// <summary>
	/// Reply layout: two bytes are skipped, then a one-byte message count (0–255). Each message
	/// follows as an Int16 type, an Int32 session and a body read by the factory-made message. Each
	/// decoded message is handed to MsgRetransmission in order.
	/// </summary>
	protected void DecodeFromBuf(RudpBuffer buf)
	{
		if (buf.WriterIndex <= 0)
			return;
		
		buf.SkipBytes(2);
		
		byte msgCount = buf.ReadByte();
		
		for(int i=0; i<msgCount; i++)
		{
			short type = buf.ReadInt16();
			int session = buf.ReadInt32();
			IInGameMessage msg = MessageFactory.NewMessage(type);
			msg.Read(buf);
			sendIngameMsgToCenter(type, msg);
		}
		
	}
	
	void sendIngameMsgToCenter(short type, IInGameMessage msg)
	{
		retransmission.SendMsg(type, msg);
	}
	
	public void RecodeFailedMessage(GcSimpleMessage msg)
	{
		// Fixed 64 slots, cleared on each send. Failures past the 64th before the next send are
		// not kept.
		if (FailedMessagedCount < FailedMessageArray.Length)
			FailedMessageArray[FailedMessagedCount++] = msg;
	}
	
	void clearFailedMessage()
	{
		FailedMessagedCount = 0;
	}
	
	/// <summary>
	/// True when no failure is recorded for the id since the last send, or when the recorded one
	/// has Erroecode 0.
	/// </summary>
	public bool IsCgMessageSuccess(int cgMsgId)
	{
		GcSimpleMessage fMessage = GetCgMessageFailedMsg(cgMsgId);
		return fMessage == null || fMessage.Erroecode == 0;
	}
	
	/// <summary>
	/// Returns the first recorded failure with this id, searching only the FailedMessagedCount
	/// entries filled since the last send.
	/// </summary>
	public GcSimpleMessage GetCgMessageFailedMsg(int cgMsgId)
	{
		for(int i=0; i<FailedMessagedCount; i++)
		{
			if (FailedMessageArray[i].CgMessageId == cgMsgId)
				return FailedMessageArray[i];
		}
		return null;
	}


}
