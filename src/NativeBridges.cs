using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The bridge to the device's own code: analytics events, the rating prompt, the network check
/// and the Game Center screens. This build runs on no device, so the bridge is inert: events go to
/// the log, the rating prompt and the Game Center screens do not open, and the network counts as
/// reachable.
/// </summary>
public static class NativeBridges
{
    /// <summary>
    /// Answer from the device; the string is the device's parameter.
    /// </summary>
    public delegate void NativeCallback(string param);

    public static void LogEvent(string eventId)
    {
        Debug.Log("[event] " + eventId);
    }

    public static void LogEventWithParam(string eventId, string key, string value)
    {
        Debug.Log("[event] " + eventId + " " + key + "=" + value);
    }

    public static void LogEventWithParam(string eventId, Dictionary<string, string> parameters)
    {
        var text = new StringBuilder("[event] ").Append(eventId);
        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
        }
        Debug.Log(text.ToString());
    }

    /// <summary>
    /// Asks the store to show the rating prompt; onNeverShow would run when the player turns it
    /// off for good. No prompt exists here, so neither happens.
    /// </summary>
    public static void SendRateAlert(RateStage stage, NativeCallback onNeverShow)
    {
        Debug.Log("[native] rate alert " + stage + " not shown");
    }

    /// <summary>
    /// Checks the connection, blocking the screen until it is known, then calls back. The game's
    /// server is reached over the local network, so the check passes at once.
    /// </summary>
    public static void StartBlockCheckNetworkStatus(NativeCallback onNetworkOk)
    {
        if (onNetworkOk != null)
        {
            onNetworkOk(string.Empty);
        }
    }

    public static void OpenAchivementUI()
    {
        Debug.Log("[native] achievement screen not available");
    }

    public static void OpenLeaderboardWithCategory(string category)
    {
        Debug.Log("[native] leaderboard screen not available: " + category);
    }

    public static void ShowGameCenterDisabledMessage()
    {
        Debug.Log("[native] Game Center is disabled");
    }
}
