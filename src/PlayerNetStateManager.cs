/*
 * Tracks whether the player is active, idle or under attack, and drives heartbeats and idle
 * handling through a lazily created singleton plus static millisecond timestamps. RecordTime and
 * RecordToServerHeartBeatTime stamp the last operation and last heartbeat only while checking is
 * enabled. Update, called repeatedly, moves an Alive player who has been idle for over 120 seconds
 * to Inactive, sends a quit and shows a notice. It then parks the state in WatiForConfirmBox until
 * a box callback resets it to Alive and returns home. OnPlayerOperation saves the level and sends
 * a heartbeat once the last heartbeat stamp is over 160 seconds old.
 */
using Message;
using UnityEngine;

public class PlayerNetStateManager
{
	public delegate void DelegateQueryNewVersionURL(bool success, string url);

	public enum PlayerNetState
	{
		Alive = 1,
		Inactive,
		Quite,
		BeAttacking,
		WatiForConfirmBox
	}

	private bool isLoginInSuccess;

	private static PlayerNetStateManager instance;

	public static long LastGameOperationiTime;

	public static long LastSendingMsgTimeForHeartbeat;

	/// <summary>
	/// Lets Update skip one idle timeout: instead of going Inactive, it clears this flag and
	/// restarts the idle clock.
	/// </summary>
	private bool _ForbidNextLongTimeNoOperationCheck;

	/// <summary>
	/// Absolute time in milliseconds at which the attack ends, set by OnBeAttacked.
	/// </summary>
	private long TimeToAttackEnd;

	private PlayerNetState state = PlayerNetState.Alive;

	public bool IsLoginInSuccess
	{
		get
		{
			return isLoginInSuccess;
		}
		set
		{
			isLoginInSuccess = value;
		}
	}

	public static PlayerNetStateManager getInstance()
	{
		if (instance == null)
		{
			instance = new PlayerNetStateManager();
		}
		return instance;
	}

	/// <summary>
	/// Replaces the instance, which resets state to Alive and clears the skip flag, and leaves
	/// checking off until SetNetStateCheckEnable(true) is called.
	/// </summary>
	public static void ResetNetStateManager()
	{
		instance = new PlayerNetStateManager();
		LastSendingMsgTimeForHeartbeat = 0L;
		LastGameOperationiTime = 0L;
		netStateCheckEnable = false;
	}

	private static bool netStateCheckEnable = false;

	public static void SetNetStateCheckEnable(bool enalbe)
	{
		netStateCheckEnable = enalbe;
	}

	public static void RecordTime()
	{
		if (netStateCheckEnable)
		{
			LastGameOperationiTime = TimerManager.GetMillisecondFromNow();
		}
	}

	public static void RecordToServerHeartBeatTime()
	{
		if (netStateCheckEnable)
		{
			LastSendingMsgTimeForHeartbeat = TimerManager.GetMillisecondFromNow();
		}
	}

	/// <summary>
	/// Reads the static instance directly, so getInstance or ResetNetStateManager must have run
	/// first.
	/// </summary>
	public static bool IsInactiveState()
	{
		return instance.state == PlayerNetState.Inactive;
	}

	/// <summary>
	/// A heartbeat stamp of 0 means none has been recorded, so no heartbeat is sent. Example: a
	/// stamp at 1,000,000 ms with now at 1,170,000 gives 170,000 &gt; 160,000, so the level is
	/// saved and a CgHeartbeat is sent immediately. Returns false only when a heartbeat is due but
	/// PlayerId is not positive.
	/// </summary>
	public static bool OnPlayerOperation()
	{
		if (!netStateCheckEnable)
		{
			return true;
		}
		if (LastSendingMsgTimeForHeartbeat != 0L && TimerManager.GetMillisecondFromNow() - LastSendingMsgTimeForHeartbeat > 160000)
		{
			if (MapDataCollection.PlayerId <= 0L)
			{
				Debug.LogWarning(string.Empty + "Faild PlayerId.");
				return false;
			}
			if ((bool)Level.Instance)
			{
				Level.Instance.LevelSave2Server();
			}
			CgHeartbeat cg_hb = new CgHeartbeat();
			cg_hb.PlayerId = MapDataCollection.PlayerId;
			NetMessageCenter.Instance.SendMessageImmediately(cg_hb);
		}
		return true;
	}

	public void ForbidNextLongTimeNoOperationCheck()
	{
		_ForbidNextLongTimeNoOperationCheck = true;
	}

	/// <summary>
	/// Sends a heartbeat at once regardless of elapsed time, then restamps both clocks so the next
	/// idle and heartbeat checks count from now.
	/// </summary>
	public static void ForceRefreshByHeartbeat()
	{
		if (!netStateCheckEnable)
		{
			return;
		}
		CgHeartbeat cg_hb = new CgHeartbeat(MapDataCollection.PlayerId);
		NetMessageCenter.Instance.SendMessageImmediately(cg_hb);
		Debug.LogWarning(string.Empty + "force beat:" + cg_hb);
		RecordTime();
		RecordToServerHeartBeatTime();
	}

	public bool IsBeAttacking()
	{
		return state == PlayerNetState.BeAttacking;
	}

	public bool IsInactive()
	{
		return state == PlayerNetState.Inactive;
	}

	public void ResetNetState()
	{
		LastGameOperationiTime = TimerManager.GetMillisecondFromNow();
		state = PlayerNetState.Alive;
	}

	public void OnBeAttacked(long differToEndSecond)
	{
		// differToEndSecond is in seconds; it is converted to milliseconds and added to the
		// current time.
		TimeToAttackEnd = differToEndSecond * 1000L + TimerManager.GetMillisecondFromNow();
		state = PlayerNetState.BeAttacking;
		MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_MESSAGE_BE_ATTACKED_TITLE"), UtilityEx.TranTextBySymbol(Localization.instance.Get("HINT_SERVER_MESSAGE_BE_ATTACKED_CONTENT"), "&n&", -differToEndSecond + string.Empty), Localization.instance.Get("REMINDER_OK"), string.Empty, getInstance().BeAttackBtnCallBack, 1, MessageBoxManager.MessageBoxType.OkCancel);
	}

	/// <summary>
	/// Returns false when Alive but idle for over 120,000 ms, and false in every non-Alive state.
	/// It never changes state itself.
	/// </summary>
	public bool CheckAlive()
	{
		if (state == PlayerNetState.Alive && TimerManager.GetPassedTimeByMillisecondSafe(LastGameOperationiTime) > 120000)
		{
			return false;
		}
		return state == PlayerNetState.Alive;
	}

	public void Update()
	{
		// Does nothing until a PlayerId is set. A zero operation stamp is then seeded with now, so
		// a fresh session is not judged idle at once.
		if (MapDataCollection.PlayerId == 0L)
		{
			return;
		}
		if (LastGameOperationiTime == 0L)
		{
			LastGameOperationiTime = TimerManager.GetMillisecondFromNow();
		}
		// The idle check is held off while a purchase result from Apple is pending.
		if (state == PlayerNetState.Alive && TimerManager.GetPassedTimeByMillisecondSafe(LastGameOperationiTime) > 120000 && !Store.IsWaitingBuyResultFromApple)
		{
			if (_ForbidNextLongTimeNoOperationCheck)
			{
				_ForbidNextLongTimeNoOperationCheck = false;
				LastGameOperationiTime = TimerManager.GetMillisecondFromNow();
				return;
			}
			state = PlayerNetState.Inactive;
			CgPlayerQuit cg_quit = new CgPlayerQuit(MapDataCollection.PlayerId);
			MapChangesetCollection.Instance().RefeshAndSendToServer(cg_quit);
		}
		// Runs in the same call right after the Inactive switch above. Moving to WatiForConfirmBox
		// means this block runs once per idle episode.
		if (IsInactiveState())
		{
			EventManage.Instance.SaveBuildingCginfo();
			MsgCenter.GUICenter.SendMsg(new MsgUnit(MsgUnitDefine.onPlayerLongTimeNoOperation));
			if (getInstance()._ForbidNextLongTimeNoOperationCheck)
			{
				getInstance()._ForbidNextLongTimeNoOperationCheck = false;
			}
			Level.Instance.StopAiUpdate = true;
			MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("UPGRADE_NOTE"), Localization.instance.Get("INFO_AFK"), Localization.instance.Get("I_KNOW"), string.Empty, instance.ShrtDownCallBack, 0, MessageBoxManager.MessageBoxType.OkCancel);
			instance.state = PlayerNetState.WatiForConfirmBox;
		}
	}

	/// <summary>
	/// Callback for the idle notice: clears box events, restarts the idle clock, returns state to
	/// Alive and goes back home.
	/// </summary>
	public void ShrtDownCallBack(int num)
	{
		if (!(this == null))
		{
			MessageBoxManager.Instance.ClearEvent();
			LastGameOperationiTime = TimerManager.GetMillisecondFromNow();
			ResetNetState();
			Level.OnBackHome(true);
		}
	}

	public void BeAttackBtnCallBack(int num)
	{
		if (this == null)
		{
			return;
		}
		LastGameOperationiTime = TimerManager.GetMillisecondFromNow();
		MessageBoxManager.Instance.ClearEvent();
		ResetNetState();
		Level.OnBackHome(true);
	}

	private void OnQueryNewVersionURL(bool success, string url)
	{
		if (success && !string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
			Application.Quit();
		}
		else
		{
			// With no URL, falls back to the attack callback's reset and return home.
			BeAttackBtnCallBack(0);
		}
	}

	/// <summary>
	/// Requests the current platform's download URL; the answer arrives in OnQueryNewVersionURL.
	/// </summary>
	public void JumpToNewVersionDownloadPage(int num)
	{
		NoticeDataManager.Instance.GetDownloadUrlByPlatform(PlatformManager.CurrentPlatform, OnQueryNewVersionURL);
	}
}
