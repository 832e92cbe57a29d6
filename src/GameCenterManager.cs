/*
 * Serialises Game Center work through a FIFO queue, so only one request, held in _curReqEvent,
 * runs at a time. Public calls wrap work in GameCenterRequestEvent objects and RequestConnection
 * enqueues them, adding a login ahead when the user is not yet authenticated.
 * ProcessRequestConnection then starts the head of the queue. ProcessAuthentication, registered on
 * every event, records login state and score-load results, clears the current request and starts
 * the next one, after a one-second coroutine delay when a score load finished. Leaderboard data
 * stays in per-id ILeaderboard objects that callers poll and read after a load.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameCenterManager 
{
	
	/// <summary>
	/// Completion flags per leaderboard. LoadScores clears bHasGetResult and the load callback sets
	/// both fields, so IsLeaderboardGetScoreComplete can be polled.
	/// </summary>
	public class RequestResult
	{
		public bool bSucess = false;
		public bool bHasGetResult = false;
	}
	
	public enum RankMode
	{
		top = 0,
		range = 1,
		tail = 2
	}
	
	/// <summary>
	/// Marked volatile so the unlocked first null check in Instance reads the latest published
	/// value.
	/// </summary>
	static volatile GameCenterManager _instance = null;
    readonly static object _lock = new object();

    /// <summary>
    /// Component on a scene-surviving object, used only to run the delay coroutine.
    /// </summary>
    GameCenterManagerMono _o;
    GameCenterPlatform _gameCenter = new GameCenterPlatform();
    bool _bAuthentication = false;
    /// <summary>
    /// Static gate so only one achievement-description load is outstanding. It is cleared when a
    /// load starts and set again in its callback.
    /// </summary>
    static bool _bAchievementUpdated = true;
    GameCenterRequestEvent _curReqEvent = null;
    Dictionary<string, ILeaderboard> _leaderboard = new Dictionary<string, ILeaderboard>();
    Dictionary<string, bool> _achievement = new Dictionary<string, bool>();
	Dictionary<string, RequestResult> _leaderboardGetScoreResults = new Dictionary<string, RequestResult>();
	
	Queue<GameCenterRequestEvent> _requestEvents = new Queue<GameCenterRequestEvent>();
	
    /// <summary>
    /// One leaderboard is created per LeaderboardType value, keyed by the value's name. The score
    /// and result methods index these dictionaries directly, so any other id throws
    /// KeyNotFoundException.
    /// </summary>
    GameCenterManager()
	{
		_bAuthentication = false;
		foreach (AutoGenerate.Type.LeaderboardType val in Enum.GetValues(typeof(AutoGenerate.Type.LeaderboardType)))
		{
			ILeaderboard leaderboard = _gameCenter.CreateLeaderboard();
			leaderboard.id = val.ToString();
			_leaderboard.Add(leaderboard.id,leaderboard);
			_leaderboardGetScoreResults.Add(leaderboard.id,new RequestResult());
		}
		GameObject obj = new GameObject("gameCenterManager");
        UnityEngine.Object.DontDestroyOnLoad(obj);
        _o = obj.AddComponent<GameCenterManagerMono>();
	}
	 
	 
	
	public static GameCenterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
				        _instance = new GameCenterManager();
					}
                }
            }
            return _instance;
        }
    }
	
	public Dictionary<string, bool> Achievements { get { return _achievement; } }
	
	
	public bool isReady
	{
	    get
	    {
			return _bAuthentication;
		}
	}

	/// <summary>
	/// When not authenticated, a login event is queued ahead of this one if the queue is empty or
	/// this is a score or progress report, so a report queued while logged out gets its own login
	/// first. A login request gets no extra login. The login id is "Login" for show requests and
	/// empty otherwise, which decides in ProcessAuthentication whether a failure shows the disabled
	/// message.
	/// </summary>
	public void RequestConnection(GameCenterRequestEvent reqEvent) {
	
		if (!this._bAuthentication) {
			DebugLog.Log("not Authenticated");
			if (this._requestEvents.Count == 0 || reqEvent.processType == GameCenterRequestEvent.ProcessType.reportProgress || reqEvent.processType == GameCenterRequestEvent.ProcessType.reportScore) 
			{
				if (reqEvent.processType != GameCenterRequestEvent.ProcessType.login) {
					GameCenterRequestEvent loginEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.login, null, null);
					if (reqEvent.processType == GameCenterRequestEvent.ProcessType.showLeaderboard || reqEvent.processType == GameCenterRequestEvent.ProcessType.showAchivement) 
					{
						loginEvent.requestId = "Login";
					}
					else
					{
						loginEvent.requestId = string.Empty;		
					}
					loginEvent.SetGameCenterCallBack(ProcessAuthentication);
					this._requestEvents.Enqueue(loginEvent);
				}
			}
		}
	
		reqEvent.SetGameCenterCallBack(ProcessAuthentication);
		this._requestEvents.Enqueue(reqEvent);
	}
	
	void ClearLeaderboardGetScoreResults(string leaderboradId)
	{
		_leaderboardGetScoreResults[leaderboradId].bHasGetResult = false;
	}
	
	
	void LeaderboardGetScoreCallBack(bool bSucess,string leaderboardId)
	{
		_leaderboardGetScoreResults[leaderboardId].bHasGetResult = true; 
		_leaderboardGetScoreResults[leaderboardId].bSucess = bSucess;
	}
	
	public bool IsLeaderboardGetScoreComplete(string leaderboardId,out bool bSucess)
	{
		bSucess = _leaderboardGetScoreResults[leaderboardId].bSucess;
		return _leaderboardGetScoreResults[leaderboardId].bHasGetResult;
	}

	/// <summary>
	/// Does nothing while a request is in flight or the queue is empty. Show requests take no
	/// callback, so they clear _curReqEvent and recurse straight to the next item. Loads and
	/// reports stay current until ProcessAuthentication runs.
	/// </summary>
	public void ProcessRequestConnection () {
		
		if (this._curReqEvent != null)
            return;

		if (this._requestEvents.Count == 0)
            return;

        this._curReqEvent = this._requestEvents.Dequeue();

		DebugLog.Log("ProcessRequestConnection "+ _curReqEvent.processType);
		
		if (this._curReqEvent.processType == GameCenterRequestEvent.ProcessType.login) {
			this._gameCenter.localUser.Authenticate(this._curReqEvent.ProcessCallBack);
		} 
		else if (this._curReqEvent.processType == GameCenterRequestEvent.ProcessType.showLeaderboard) {
			if (this._bAuthentication) {
				// The "defalult" id means no specific leaderboard and is passed as an empty
				// category.
				if(this._curReqEvent.requestId == "defalult")
					NativeBridges.OpenLeaderboardWithCategory(string.Empty);
				else
					NativeBridges.OpenLeaderboardWithCategory(this._curReqEvent.requestId);
			}
             
			this._curReqEvent = null;
			ProcessRequestConnection();
		} 
		else if (this._curReqEvent.processType == GameCenterRequestEvent.ProcessType.showAchivement) {
			if (this._bAuthentication) {
				NativeBridges.OpenAchivementUI();
			}
			this._curReqEvent = null;
			ProcessRequestConnection();
		} 
		else if (this._curReqEvent.processType == GameCenterRequestEvent.ProcessType.loadScore) {
            string id = this._curReqEvent.requestId;
			// Ranges are (first rank, count). With rankNumber 10, top gives ranks 1..10. range
			// with local rank 23 gives a=5 and b=19, so ranks 19..28 around the user. tail with
			// maxRange 100 gives b=91, so ranks 91..100. b is clamped to 1 when the list is
			// shorter.
			if(this._curReqEvent.rankMode == RankMode.top)
				_leaderboard[id].range = new Range(1, this._curReqEvent.rankNumber);
			else if(this._curReqEvent.rankMode == RankMode.range)
			{
				int a = this._curReqEvent.rankNumber / 2;
				int b = _leaderboard[id].localUserScore.rank - a + 1;
				if(b < 1)
					b = 1;
				_leaderboard[id].range = new Range(b, this._curReqEvent.rankNumber);
			}else if(this._curReqEvent.rankMode == RankMode.tail)
			{
				int a = (int)_leaderboard[id].maxRange;
				int b = a - this._curReqEvent.rankNumber + 1;
				if(b < 1) b =1;
				_leaderboard[id].range = new Range(b, this._curReqEvent.rankNumber);
			}

            _leaderboard[id].LoadScores(_curReqEvent.ProcessCallBack);
        } 
		else if (this._curReqEvent.processType == GameCenterRequestEvent.ProcessType.reportScore) {
			if (this._gameCenter != null) {
				DebugLog.Log("gameCenter.ReportScore "+_curReqEvent.requestValue+", LeaderboardId "+_curReqEvent.requestId);
				// Off iPhone nothing is sent and the request is completed at once as a success.
				if(Application.platform == RuntimePlatform.IPhonePlayer)
					_gameCenter.ReportScore(_curReqEvent.requestValue, _curReqEvent.requestId, _curReqEvent.ProcessCallBack);
				else
					_curReqEvent.ProcessCallBack(true);
			}
		} 
		else if (this._curReqEvent.processType == GameCenterRequestEvent.ProcessType.reportProgress) {
            if (this._gameCenter != null) {
                DebugLog.Log("gameCenter.reportProgress :" + _curReqEvent.requestValue+", AchievementID : "+ _curReqEvent.requestId);
				if(Application.platform == RuntimePlatform.IPhonePlayer)
					_gameCenter.ReportProgress(this._curReqEvent.requestId, this._curReqEvent.requestValue,_curReqEvent.ProcessCallBack);
				else
					_curReqEvent.ProcessCallBack(true);
			}
		}	
	}
	
	/// <summary>
	/// Only a login changes the authenticated flag. A failed login shows the disabled message only
	/// when its id is non-empty, that is, when it was queued for a show request.
	/// </summary>
	void ProcessAuthentication (GameCenterRequestEvent.ProcessType processType, string requestId, bool success) {

        if (success) {
			DebugLog.Log ("Authenticated");
			if(processType == GameCenterRequestEvent.ProcessType.login) {
				this._bAuthentication = true;
				DebugLog.Log("login = " + _bAuthentication);
			}
        } else {
			DebugLog.Log("processType : "+processType+" requestId : "+requestId+", is failed");
			if (processType == GameCenterRequestEvent.ProcessType.login) {
				this._bAuthentication = false;
				
				//if similar reqId is login, it is the first login in this section, we need to show the looger's message if false
				if(!requestId.Equals(string.Empty))
				  NativeBridges.ShowGameCenterDisabledMessage();
				
				DebugLog.Log("Failed to authenticate");
			} 
        }
	    
		// A score-load result is published only if no later load for the same leaderboard is still
		// queued. This way, for a range or tail request, the preliminary top-1 load does not mark
		// it complete early.
		if(processType == GameCenterRequestEvent.ProcessType.loadScore)
		{
			bool bPending = false;
			foreach (GameCenterRequestEvent e in this._requestEvents)
				if (e.processType == GameCenterRequestEvent.ProcessType.loadScore && e.requestId == requestId)
					bPending = true;
			if (!bPending)
				LeaderboardGetScoreCallBack(success,requestId);
		}
		
		if (this._curReqEvent != null) {
            this._curReqEvent = null;
			// After a score load the next request waits one second; every other type continues
			// immediately.
			if(processType == GameCenterRequestEvent.ProcessType.loadScore)
                _o.StartCoroutine(this.WaitAndProcessRequestConnection(1.0f));
			else
            	this.ProcessRequestConnection();
        }
    }

    IEnumerator WaitAndProcessRequestConnection(float waitTimes) {
        yield return new WaitForSeconds(waitTimes);
        this.ProcessRequestConnection();
    }

    /// <summary>
    /// Marks each achievement returned by Game Center as completed; entries not returned keep their
    /// current value.
    /// </summary>
    void LoadAchievementFinished(IAchievement[] finished) {
        
				if (finished.Length > 0) {
            for (int i = 0; i < finished.Length; ++i) {
                this._achievement[finished[i].id] = true;
            }

        } else {
            DebugLog.Log("NONE Achivement Finished from GC!");
        }
    }

    void LoadAchievementDescCallback(IAchievementDescription[] desc) {
        _bAchievementUpdated = true;
        if (desc.Length > 0) {
            for (int i = 0; i < desc.Length; ++i) {
                // Hidden ids with the "Hide_" prefix are left out. All others are added as not
                // completed unless already present, before LoadAchievements marks the finished
                // ones.
                if (desc[i].hidden && desc[i].id.StartsWith("Hide_")) {
                    DebugLog.Log("Add AchivementDesc From Hide_ on the fly!" + desc[i].id);
                } else {
                    if (!this._achievement.ContainsKey(desc[i].id))
                        this._achievement[desc[i].id] = false;
                }
            }
            
			_gameCenter.LoadAchievements(LoadAchievementFinished);
        } else {
            DebugLog.Log("NONE AchivementDesc from GC!");
        }
    }

    void UpdateAchievements() {
        if (_bAchievementUpdated)
        {
            _bAchievementUpdated = false;
            this._gameCenter.LoadAchievementDescriptions(this.LoadAchievementDescCallback);
        }
    }

	/// <summary>
	/// Drops every queued and in-flight request, then queues a login with an empty id, so a failure
	/// here shows no disabled message.
	/// </summary>
	public void Login()
	{
		this._requestEvents.Clear();
		this._curReqEvent = null;
		
		DebugLog.Log("Login");
		
		GameCenterRequestEvent reqEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.login,null,null);
		reqEvent.requestId = string.Empty;
		this.RequestConnection(reqEvent);
		this.ProcessRequestConnection();
		
	}
	
	/// <summary>
	/// Clears the queue and queues the show request, with a login ahead if needed. A named
	/// leaderboard also gets a top-1 score load; when not authenticated, LoadScores only records a
	/// failed result.
	/// </summary>
	public void ShowLeaderboard(string leaderboardId = "defalult")
	{
		NativeBridges.LogEventWithParam("leaderboard","leaderboard",leaderboardId);
		
		DebugLog.Log("request showLeaderboard "+leaderboardId);
		this._requestEvents.Clear();
		this._curReqEvent = null;
		GameCenterRequestEvent reqEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.showLeaderboard,null,null);
		reqEvent.requestId = leaderboardId;
		this.RequestConnection(reqEvent);
		if(leaderboardId != "defalult")
			this.LoadScores(leaderboardId,RankMode.top,1,null);
		this.ProcessRequestConnection();			
	}
	
	public void ShowAchievement()
	{
		DebugLog.Log("request showAchivement");
		this._requestEvents.Clear();
		this._curReqEvent = null;
		GameCenterRequestEvent reqEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.showAchivement,null,null);
		this.RequestConnection(reqEvent);
		this.ProcessRequestConnection();
		// Achievement data is refreshed after the UI request starts, and only if no description
		// load is pending.
		this.UpdateAchievements();		
	}
	
	public void ResetAllAchievements()
	{
		GameCenterPlatform.ResetAllAchievements(null);
	}

	
	/// <summary>
	/// Without authentication the result is marked failed at once and nothing is queued. Otherwise
	/// the completion flag is reset before queuing, so polling reflects this load rather than the
	/// previous one.
	/// </summary>
	public void LoadScores(string leaderBoardId,RankMode rankMode, int rankNumber,GameCenterRequestEvent.requestCallBack callBack)
	{	
		if(!_bAuthentication){
			LeaderboardGetScoreCallBack(false,leaderBoardId);
			return;
		}
		
		ClearLeaderboardGetScoreResults(leaderBoardId);
		
		GameCenterRequestEvent reqEvent = null;
		if(rankMode != RankMode.top)
		{
			/// <summary>
			/// 获取自己的排名
			/// /
			reqEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.loadScore,null,null);
			reqEvent.requestId = leaderBoardId;
			///<summary>
			/// 因为target＝self时无法获得排名，所以先获取从第1名开始的一位玩家
			/// /
			reqEvent.rankMode = RankMode.top;
			reqEvent.rankNumber = 1;
			this.RequestConnection(reqEvent);
		}
			
		reqEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.loadScore,callBack,null);
		reqEvent.requestId = leaderBoardId;
		reqEvent.rankMode = rankMode;
		reqEvent.rankNumber = rankNumber;
		this.RequestConnection(reqEvent);
		this.ProcessRequestConnection();	
	}

	/// <summary>
	/// With process false the report is only queued and runs on the next ProcessRequestConnection
	/// call.
	/// </summary>
	public void ReportScore(string leaderBoardId,long score,GameCenterRequestEvent.requestCallBack callBack, bool process)
	{
		DebugLog.Log("----ReportClassicScore "+score);
		
		GameCenterRequestEvent reqEvent = new GameCenterRequestEvent(GameCenterRequestEvent.ProcessType.reportScore,callBack,null);
		reqEvent.requestId = leaderBoardId;
		reqEvent.requestValue = score;
		this.RequestConnection(reqEvent);
		if(process)
			this.ProcessRequestConnection();
	}
	/// <summary>
	/// Returns whatever the last completed load left in the leaderboard; poll
	/// IsLeaderboardGetScoreComplete before reading.
	/// </summary>
	public IScore GetUserScore(string leaderBoardId)
	{
		return _leaderboard[leaderBoardId].localUserScore;
	} 
	
	public uint GetRankTotalNumber(string leaderBoardId)
	{
		return _leaderboard[leaderBoardId].maxRange;
	}

	public IScore[] GetScores(string leaderBoardId)
	{
		return _leaderboard[leaderBoardId].scores;
	}
	
	public void UnlockAchievement(string id,GameCenterRequestEvent.requestCallBack callBack)
	{
	}

}
