/*
 * Sends one network request at a time and reports its outcome to a callback.
 * SendMsgAndWaitResponse stores the callback, the awaited response type and an optional parser,
 * sends the message, and then starts the WaitResponse coroutine. A matching response passed to
 * ChechWaitResponse ends the wait with the parser's result, or 1 when there is no parser.
 * Otherwise the coroutine ends the wait with 0 once all messages are received, or with -1 if the
 * connection is no longer OK.
 */
using UnityEngine;
using System.Collections;
using Message;

public class MsgTools : MonoBehaviour
{
    public delegate void DelOnMsgResponse(int result);
    public delegate int DelOnParseMsgResponse(IInGameMessage msg);

    #region 单例
    private static volatile MsgTools _instance = null;
    private static readonly object Lock = new object();

    public static MsgTools Instance {
        get {
			// Double-checked under Lock. It prefers an existing MsgTools in the scene and creates
			// the __MsgTools object only when none is found.
			if (_instance == null) {
				lock (Lock) {
					if (_instance == null) {
						MsgTools instance = FindObjectOfType (typeof(MsgTools)) as MsgTools;

						if (instance == null) {
							GameObject gameObject = new GameObject("__MsgTools");
							instance = gameObject.AddComponent<MsgTools> ();
						}

						_instance = instance;
					}
				}
			}
            return _instance;
        }
    }

    private MsgTools()
    {
    }
    #endregion

    public void Awake() 
	{
        // A second MsgTools destroys its own GameObject and leaves the first in place.
        if (_instance != null)
        {
			Destroy(gameObject);
            return;
        }
        _bWaitResponse = false;
    }

    void OnDestroy() 
	{
        _delOnResponse = null;
        StopAllCoroutines();
        _instance = null;
    }

    DelOnMsgResponse _delOnResponse;
    bool _bWaitResponse;
    int _waitType;

    DelOnParseMsgResponse _delParseResponse;//在这里解析request是否成功

    public void SendMsgAndWaitResponse(Message.AbstractNetMessage msg, DelOnMsgResponse sucessDel, int waitType = -1, DelOnParseMsgResponse delParseResponse = null) {
		// While a request is pending, a new one is dropped without being sent and without calling
		// its callback.
		if (_bWaitResponse) {
			DebugLog.LogWarning("wait response. can't send msg!!!");
			return;
		}

		_delOnResponse = sucessDel;
		_waitType = waitType;
        _delParseResponse = delParseResponse;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
        StartWait();
    }

    public void ChechWaitResponse(int responseType, IInGameMessage msg) {
        // A waitType of -1 never matches here, so such requests finish only through WaitResponse.
        if (!_bWaitResponse || _waitType == -1) {
            return;   
        }
        if (_waitType == responseType) {
            int result = 1;
            if (_delParseResponse != null) {
                result = _delParseResponse(msg);   
            }
            // Captured before StopWaite, which clears _delOnResponse, so the callback still runs
            // after the wait state is reset.
            DelOnMsgResponse del = _delOnResponse;
            StopWaite();
            if (del != null) {
                del(result);
            }
        }
    }

    public void StartWait() {
		if (_bWaitResponse) {
			DebugLog.LogWarning("wait response. can't send msg!!!");
			return;
		}
		_bWaitResponse = true;
		
		// Started by name so StopWaite can stop it with the same string.
		StartCoroutine("WaitResponse");
    }
    
    public void StopWaite() {
		_bWaitResponse = false;

		//原来代码使用StartCoroutine启动的方法在Mono.Core中少数情况下调用copro.moveNext时会报空，这里换种停止方式
		//详细见http://docs.unity3d.com/ScriptReference/MonoBehaviour.StartCoroutine_Auto.html
		StopCoroutine("WaitResponse");
		LoadManager.Instance.StopLoadingAnim();
		
		_delOnResponse = null;
		_delParseResponse = null;
		_waitType = -1;
    }

    public bool IsWait() {
        return _bWaitResponse;  
    }  

    IEnumerator WaitResponse()
    {
        while (
        	NetMessageCenter.Instance.IsOK() &&				//需加上网络是否连接正常的判断，否则请求期间主动掉线导致在此方法卡住
        	!NetMessageCenter.Instance.IsAllMsgReceived())
        {
            yield return new WaitForSeconds(0.1f);
        }

		// False when ChechWaitResponse or StopWaite has already ended this wait, so the callback
		// is not invoked a second time.
		if (_bWaitResponse) {
			DelOnMsgResponse del = _delOnResponse;
			_delOnResponse = null;
			_bWaitResponse = false;
			_delParseResponse = null;
			_waitType = -1;
			if(!NetMessageCenter.Instance.IsOK())
			{
				DebugLog.LogWarning("Wait response error!!!");
				if(del != null)
				{  
					del(-1);
				} 
			}
			else if (del != null) {
				del(0);
			}
			
			LoadManager.Instance.StopLoadingAnim();
		}
    }
}
