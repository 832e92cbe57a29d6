/// <summary>
/// One request waiting in GameCenterManager's queue: what to do (processType) with its id, value
/// and rank window. When Game Center answers, ProcessCallBack hands the result to the caller's
/// callback (on success) or fail callback (on failure), then to the manager so the queue moves on.
/// </summary>
public class GameCenterRequestEvent
{
	public enum ProcessType
	{
		login,
		loadScore,
		reportScore,
		reportProgress,
		showAchivement,
		showLeaderboard,
	}

	public delegate void requestCallBack(bool success);
	public delegate void gameCenterCallBack(ProcessType processType, string requestId, bool success);

	public ProcessType processType;
	public string requestId = string.Empty;
	public long requestValue;
	public GameCenterManager.RankMode rankMode = GameCenterManager.RankMode.top;
	public int rankNumber;

	private readonly requestCallBack _callBack;
	private readonly requestCallBack _failCallBack;
	private gameCenterCallBack _gameCenterCallBack;

	public GameCenterRequestEvent(ProcessType type, requestCallBack callBack, requestCallBack failCallBack)
	{
		processType = type;
		_callBack = callBack;
		_failCallBack = failCallBack;
	}

	public void SetGameCenterCallBack(gameCenterCallBack callBack)
	{
		_gameCenterCallBack = callBack;
	}

	public void ProcessCallBack(bool success)
	{
		requestCallBack callBack = success ? _callBack : _failCallBack;
		if (callBack != null)
		{
			callBack(success);
		}
		if (_gameCenterCallBack != null)
		{
			_gameCenterCallBack(processType, requestId, success);
		}
	}
}
