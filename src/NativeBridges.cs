using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// When the game asks the player to rate it.
/// </summary>
public enum RateStage
{
    EnoughResource,
}

/// <summary>
/// Calls into the phone's native side: analytics events, the rating prompt, Game Center screens and
/// the network check. Here there is no native side: events go to the log, the prompts and screens
/// are not shown, and the network check answers at once that the network is up.
/// </summary>
public static class NativeBridges
{
    public delegate void NativeCallBack(string param);

    public static void LogEvent(string eventName)
    {
        Debug.Log("event: " + eventName);
    }

    public static void LogEventWithParam(string eventName, string key, string value)
    {
        Debug.Log("event: " + eventName + " " + key + "=" + value);
    }

    public static void LogEventWithParam(string eventName, Dictionary<string, string> parameters)
    {
        StringBuilder text = new StringBuilder("event: " + eventName);
        foreach (KeyValuePair<string, string> pair in parameters)
        {
            text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
        }
        Debug.Log(text.ToString());
    }

    /// <summary>
    /// The native prompt calls neverShowCallBack when the player asks not to be asked again; with
    /// no prompt here the player is never asked.
    /// </summary>
    public static void SendRateAlert(RateStage stage, NativeCallBack neverShowCallBack)
    {
        Debug.Log("rate alert: " + stage);
    }

    public static void OpenAchivementUI()
    {
        Debug.Log("achievement screen");
    }

    public static void OpenLeaderboardWithCategory(string category)
    {
        Debug.Log("leaderboard screen: " + category);
    }

    public static void ShowGameCenterDisabledMessage()
    {
        Debug.Log("Game Center is not available");
    }

    /// <summary>
    /// Calls back once the network can be reached.
    /// </summary>
    public static void StartBlockCheckNetworkStatus(NativeCallBack onNetworkOk)
    {
        if (onNetworkOk != null)
        {
            onNetworkOk(string.Empty);
        }
    }
}
