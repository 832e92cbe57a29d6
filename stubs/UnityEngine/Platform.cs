// Stand-in for the Unity engine (not Unity itself): the Android Java bridge and the social platforms, both inert
// (no Java, no sign-in, no store).
using System;

namespace UnityEngine
{
	/// <summary>Calls go nowhere; a static object field reads as a new inert object.</summary>
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { }

		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		int rank { get; }
	}

	public interface IAchievement
	{
		string id { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; }
		bool hidden { get; }
	}

	/// <summary>range is a System.Range (first..count), so the game's `new Range(a, b)` binds to the BCL type.</summary>
	public interface ILeaderboard
	{
		string id { get; set; }
		System.Range range { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	internal sealed class InertScore : IScore
	{
		public int rank { get { return 0; } }
	}

	internal sealed class InertLocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
	}

	internal sealed class InertLeaderboard : ILeaderboard
	{
		public string id { get; set; }
		public System.Range range { get; set; }
		public IScore localUserScore { get; } = new InertScore();
		public uint maxRange { get { return 0; } }
		public IScore[] scores { get { return new IScore[0]; } }
		public void LoadScores(Action<bool> callback) { callback?.Invoke(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Game Center is not here: sign-in fails, loads return nothing, reports fail.</summary>
	public class GameCenterPlatform
	{
		readonly ILocalUser m_LocalUser = new InertLocalUser();

		public ILocalUser localUser { get { return m_LocalUser; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback?.Invoke(new IAchievementDescription[0]); }
		public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
		public ILeaderboard CreateLeaderboard() { return new InertLeaderboard(); }
		public static void ResetAllAchievements(Action<bool> callback) { callback?.Invoke(false); }
	}
}
