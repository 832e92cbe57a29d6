/*
 * Keeps the client clock aligned with the server and turns durations into localized text. Setting
 * LoginTimeFromServer stores the gap between the server's Unix millisecond timestamp and the local
 * UTC clock in two static offsets. Every "now" helper adds those offsets to DateTime.UtcNow, so
 * the setter must run before the helpers return server time; until then the offsets are zero and
 * they return local UTC time. The nested Timer class builds countdowns on the same server-adjusted
 * seconds. The formatting methods split a number of seconds into days, hours, minutes and seconds,
 * using Localization strings for the unit names.
 */
using System;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
	public const int HourInSeconds = 3600;
	public const int DayInSeconds = 24 * HourInSeconds;
	private const int _startYear = 1970;
	private static TimerManager instance;

	private static long _loginTimeFromServer = 0;

	public static long LoginTimeFromServer {
		get { return _loginTimeFromServer; }
		// Stores the server's Unix time in milliseconds and takes it away from the local Unix
		// milliseconds. For example, server 1,002,500 and local 1,000,000 give
		// DiffMillisecondWithServer 2500 and DiffSecondWithServer 2, because long division drops
		// the remainder (-2500 gives -2). The server time is then recorded through
		// NetMessageCenter.
		set {
			_loginTimeFromServer = value;
			
			var startTime = DateTime.UtcNow.Subtract (new DateTime(_startYear,1,1,0,0,0));

			var currentTimestamp = (long)Math.Floor (startTime.TotalMilliseconds);

			DiffMillisecondWithServer = _loginTimeFromServer - currentTimestamp;
			DiffSecondWithServer = DiffMillisecondWithServer / 1000;

			//记录服务器第一次时间值
			NetMessageCenter.Instance.RecordCurrentSeverTime();
			
		}
	}

	public static long DiffSecondWithServer;
	public static long DiffMillisecondWithServer;
	/// <summary>
	/// Returns Unix seconds with the server offset added, rounded down.
	/// </summary>
	public static long GetSecondFromTodayDateTime ()
	{
		var startTime = DateTime.UtcNow.Subtract (new DateTime(_startYear,1,1,0,0,0));

		var currentTimestamp = Math.Floor (startTime.TotalSeconds + DiffSecondWithServer);

		return (long)(currentTimestamp);

	}

	/// <summary>
	/// Same as the second-based helper but in milliseconds; GetDateTimeAdjustWithServer and
	/// GetPassedTimeByMillisecondSafe both read the clock through this method.
	/// </summary>
	public static long GetMillisecondFromNow(){
		var now = DateTime.UtcNow.Subtract (new DateTime (_startYear, 1, 1, 0, 0, 0));
		return (long)Math.Floor (now.TotalMilliseconds + DiffMillisecondWithServer);
	}

	/// <summary>
	/// Converts the adjusted milliseconds back to a DateTime counted from the 1970 epoch; the
	/// result's Kind is Unspecified.
	/// </summary>
	public static DateTime GetDateTimeAdjustWithServer(){
		var ms = GetMillisecondFromNow ();
		DateTime dt = new DateTime (_startYear, 1, 1, 0, 0, 0);
		dt = dt.AddMilliseconds ((double)ms);
		return dt;
	}

	/// <summary>
	/// Subtract ignores DateTime.Kind, so d is read as if it were UTC.
	/// </summary>
	public static long GetSecondFromDateTime (DateTime d)
	{
		return (long)(Math.Floor (d.Subtract (new DateTime (_startYear, 1, 1, 0, 0, 0)).TotalSeconds));
	}

	/// <summary>
	/// Return the time pass since last time which pass to you
	/// </summary>
	/// <returns>The passed time by millisecond safe.</returns>
	/// <param name="lastTime">Last time.</param>
	public static long GetPassedTimeByMillisecondSafe(long lastTime){
		long currentTime = TimerManager.GetMillisecondFromNow ();
		long time = currentTime - lastTime;
		// A negative gap means lastTime lies after the adjusted clock. The code then marks record
		// data as not prepared, clears message box events and sends the game home, but it still
		// returns the negative value to the caller.
		if (time < 0) {
			RecordManager.Instance ().SetDataNotPrepare ();
			MessageBoxManager.Instance.ClearEvent();
			Level.OnBackHome(true);
		}
		return time;
	}

	public static TimerManager Instance {
		get {
			if (instance == null) {
				// AddComponent runs OnEnable at once on this active object, and OnEnable registers
				// it through SetInstance.
				GameObject go = new GameObject ("__TimerManager");
				instance = go.AddComponent<TimerManager> ();
			}
			return instance;
				
		}
	}

	/// <summary>
	/// Refuses registration only when a different instance is already held; registering the same
	/// instance twice is allowed.
	/// </summary>
	private static bool SetInstance (TimerManager inst)
	{
		if (instance != null && instance != inst) {
			return false;
		}
		instance = inst;
		return true;
	}

	private void OnEnable ()
	{
		if (!SetInstance (this)) {
			// Removes only the duplicate component, not its GameObject; the first instance stays
			// and persists across scene loads.
			DestroyImmediate (this);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
	}
	/// <summary>
	/// Reading Instance is what creates the singleton object on first use.
	/// </summary>
	public static void Init ()
	{
		if (Instance == null) {
			DebugLog.Log ("WTF!");
		}
	}

	/// <summary>
	/// Stores an end time both in server-adjusted seconds and in Unity Time.time seconds; the flag
	/// chooses which one RealTimeLeft reads. The constructor always selects server time.
	/// </summary>
	public class Timer
	{
		private long _endTimeServerInSecond;
		private long _endTimeSinceUnityStart;
		private bool _useUnityTime;

		public Timer (int timeLeft)
		{
			SetTimer (timeLeft);
		}

		/// <summary>
		/// Clamped at zero. For example, SetTimer(90) at adjusted second 1000 ends at 1090; read at
		/// 1100 it returns 0.
		/// </summary>
		public long RealTimeLeft {
			get {
				if (_useUnityTime) {
					long timeLeft = _endTimeSinceUnityStart - Mathf.FloorToInt (Time.time);
					return timeLeft < 0 ? 0 : timeLeft;
				} else {
					long timeLeft = _endTimeServerInSecond - GetSecondFromTodayDateTime ();
					return timeLeft < 0 ? 0 : timeLeft;
				}
			}
		}

		public void SetTimer (int timeLeft, bool useUnityTime = false)
		{
			_useUnityTime = useUnityTime;
			_endTimeServerInSecond = GetSecondFromTodayDateTime () + timeLeft;
			_endTimeSinceUnityStart = Mathf.FloorToInt (Time.time) + timeLeft;
		}
	}

	/// <summary>
	/// Shows only the largest whole unit plus the "ago" text. For example, 7200 gives 2 hours ago.
	/// Anything under 60 seconds, negative values included, gives the just-now text with no suffix.
	/// </summary>
	public static string GetTimePassedDesc (long seconds)
	{
		string resultStr = string.Empty;
		long minute = seconds / 60;
		long hour = seconds / HourInSeconds;
		long day = seconds / DayInSeconds;

		if (day > 0) {
			resultStr = day.ToString (string.Empty) + " " + Localization.instance.Get ("INFO_LOGINTIME_DAYS");
		} else if (hour > 0) {
			resultStr = hour.ToString (string.Empty) + " " + Localization.instance.Get ("INFO_LOGINTIME_HOURS");
		} else if (minute > 0) {
			resultStr = minute.ToString (string.Empty) + " " + Localization.instance.Get ("INFO_LOGINTIME_MINUTES");
		} else {
			resultStr = Localization.instance.Get ("INFO_LOGINTIME_JUSTNOW");
			return resultStr;
		}
		return resultStr + Localization.instance.Get ("MESSAGE_TIME_AGO");
	}

	/// <summary>
	/// Adds at most totalDescCount non-zero parts from largest to smallest, with no separators.
	/// Zero parts are skipped and do not use up the count. For example, 3601 with a count of 2
	/// gives 1 hour then 1 second, and 0 gives an empty string.
	/// </summary>
	public static string GetTimeLeftBySecond (long seconds, int totalDescCount = 2)
	{
		TimeSpan ts = TimeSpan.FromSeconds (seconds);
		string resultStr = string.Empty;
		if (ts.Days > 0 && totalDescCount > 0) {
			resultStr += ts.Days + Localization.instance.Get ("INFO_LOGINTIME_DAYS");
			totalDescCount--;
		}
		if (ts.Hours > 0 && totalDescCount > 0) {
			resultStr += ts.Hours + Localization.instance.Get ("INFO_LOGINTIME_HOURS");
			totalDescCount--;
		}
		if (ts.Minutes > 0 && totalDescCount > 0) { 
			resultStr += ts.Minutes + Localization.instance.Get ("INFO_LOGINTIME_MINUTES");
			totalDescCount--;
		}
		if (ts.Seconds > 0 && totalDescCount > 0) {
			resultStr += ts.Seconds + Localization.instance.Get ("INFO_LOGINTIME_SECONDS");
			totalDescCount--;
		}
		return resultStr;
	}

	/// <summary>
	/// Formats a duration given in seconds.
	/// </summary>
	/// <returns>The format to string.</returns>
	/// <param name="second">Second.</param>
	/// <param name="displayLength">Display length.</param>
	public static string SecondFormatToString (long second, int displayLength = 2, bool showZeroTail = false)
	{
		// displayLength is raised to at least 1. Parts are joined with spaces and the output stops
		// once that many parts have been written.
		int curDisplayLength = Mathf.Max (1, displayLength);
		if (second <= 0) {
			return "0 " + Localization.instance.Get ("INFO_LOGINTIME_SECONDS");
		}
		string result = string.Empty;
		
		long day = second / 86400;
		second %= 86400;
		long hour = second / 3600;
		second %= 3600;
		long min = second / 60;
		second %= 60;
		int descCount = 0;
		if (day > 0) {
			if (curDisplayLength == 1) {
				// In single-part mode the largest non-zero unit is returned plus one. For example,
				// 5400 seconds is 1 hour 30 minutes, and it returns 2 hours.
				return (day + 1) + Localization.instance.Get ("INFO_LOGINTIME_DAYS");
			} 
			
			result += day + Localization.instance.Get ("INFO_LOGINTIME_DAYS");
			descCount++;
			if (descCount >= curDisplayLength) {
				return result;
			}
		}
		if (hour > 0) {
			if (curDisplayLength == 1) {
				return (hour + 1) + Localization.instance.Get ("INFO_LOGINTIME_HOURS");
			} else if (result != string.Empty) {
				result += " ";
			}
			result += hour + Localization.instance.Get ("INFO_LOGINTIME_HOURS");
			descCount++;
			if (descCount >= curDisplayLength) {
				return result;
			}
		}
		if (min > 0) { 
			if (curDisplayLength == 1) {
				return (min + 1) + Localization.instance.Get ("INFO_LOGINTIME_MINUTES");
			} else if (result != string.Empty) {
				result += " ";
			}
			result += min + Localization.instance.Get ("INFO_LOGINTIME_MINUTES");
			descCount++;
			if (descCount >= curDisplayLength) {
				return result;
			}
		}
		
		if (second > 0) {
			if (curDisplayLength == 1) {
				return (second + 1) + Localization.instance.Get ("INFO_LOGINTIME_SECONDS");
			} else if (result != string.Empty) {
				result += " ";
			}
			result += second + Localization.instance.Get ("INFO_LOGINTIME_SECONDS");
		} else if (showZeroTail) {
			result += "00" + Localization.instance.Get ("INFO_LOGINTIME_SECONDS");
		}

		return result;
	}
}
