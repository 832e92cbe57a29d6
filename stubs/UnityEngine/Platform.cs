// Stand-in for the Unity engine (not Unity itself): the Android Java bridge and the social platforms, both inert
// (no Java, no sign-in, no store).
using System;

namespace UnityEngine
{
	/// <summary>Calls go nowhere; object results are new inert objects, others their type's default.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		internal string className { get; private set; }

		static T Inert<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			if (typeof(T) == typeof(string))
				return (T)(object)"";
			return default(T);
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Inert<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Inert<T>(); }
		public T Get<T>(string fieldName) { return Inert<T>(); }
		public T GetStatic<T>(string fieldName) { return Inert<T>(); }
		public void Set<T>(string fieldName, T val) { }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope
	{
		Global,
		FriendsOnly
	}

	public enum TimeScope
	{
		Today,
		Week,
		AllTime
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		int rank { get; }
		string userID { get; }
		void ReportScore(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		void ReportProgress(Action<bool> callback);
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		bool hidden { get; }
		int points { get; }
	}

	/// <summary>range is a System.Range (first..count), so the game's `new Range(a, b)` binds to the BCL type.</summary>
	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		System.Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
		bool loading { get; }
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	internal sealed class InertScore : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public int rank { get { return 0; } }
		public string userID { get { return ""; } }
		public void ReportScore(Action<bool> callback) { callback?.Invoke(false); }
	}

	internal sealed class InertLocalUser : ILocalUser
	{
		public string userName { get { return ""; } }
		public string id { get { return ""; } }
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
	}

	internal sealed class InertLeaderboard : ILeaderboard
	{
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public System.Range range { get; set; }
		public TimeScope timeScope { get; set; }
		public IScore localUserScore { get; } = new InertScore();
		public uint maxRange { get { return 0; } }
		public IScore[] scores { get { return new IScore[0]; } }
		public string title { get { return ""; } }
		public bool loading { get { return false; } }
		public void SetUserFilter(string[] userIDs) { }
		public void LoadScores(Action<bool> callback) { callback?.Invoke(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Game Center is not here: sign-in fails, loads return nothing, reports fail.</summary>
	public class GameCenterPlatform : ISocialPlatform
	{
		readonly ILocalUser m_LocalUser = new InertLocalUser();

		public ILocalUser localUser { get { return m_LocalUser; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback?.Invoke(new IAchievementDescription[0]); }
		public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
		public ILeaderboard CreateLeaderboard() { return new InertLeaderboard(); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public static void ResetAllAchievements(Action<bool> callback) { callback?.Invoke(false); }
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { }
	}
}
