/*
 * Static logging front end: the Log, LogWarning and LogError overloads pass their message and
 * optional Unity context on to the matching Filter method under DebugFilter.all. A shared static
 * set of DebugFilter values is kept through AddFilter, RemoveFilter and RefreshFilters.
 */
using System;
using System.Collections.Generic;

public class DebugLog
{
    /// <summary>
    /// Shared by every caller; being a HashSet, adding a filter that is already present still
    /// leaves a single copy.
    /// </summary>
    private static readonly HashSet<DebugFilter> _logFilter = new HashSet<DebugFilter>(); 
    public static void Log(object message)
    {
        LogFilter(DebugFilter.all, message, null);
    }
    public static void Log(object message, UnityEngine.Object context)
    {
        LogFilter(DebugFilter.all, message, context);
    }
    public static void LogFilter(DebugFilter filter, object message, UnityEngine.Object context = null)
    {
    }

    public static void LogWarning(object message)
    {
        LogWarningFilter(DebugFilter.all, message, null);
    }
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        LogWarningFilter(DebugFilter.all, message, context);
    }
    public static void LogWarningFilter(DebugFilter filter, object message, UnityEngine.Object context = null)
    {
    }

    public static void LogError(object message)
    {
        LogErrorFilter(DebugFilter.all, message, null);
    }
    public static void LogError(object message, UnityEngine.Object context)
    {
        LogErrorFilter(DebugFilter.all, message, context);
    }
    public static void LogErrorFilter(DebugFilter filter, object message, UnityEngine.Object context = null)
    {
    }

    public static void Assert(bool condition)
    {
        // Only a false condition reaches Unity's error log, with a fixed text and no caller
        // message.
        if (!condition)
            UnityEngine.Debug.LogError("Assert Failed!");
    }
    public static void Assert(bool condition, object message)
    {
    }

    public static void AddFilter(DebugFilter filter)
    {
        _logFilter.Add(filter);
        // Logs through UnityEngine.Debug directly, not through this class's own Log methods.
        UnityEngine.Debug.Log("Add Log Filter:" + filter);
    }
    public static void RemoveFilter(DebugFilter filter)
    {
        _logFilter.Remove(filter);
    }

    public static void RefreshFilters(DebugFilter[] filters)
    {
        // The set is cleared before the array is read, so a null array throws after the old
        // filters are already gone; duplicates in the array collapse into one entry.
        _logFilter.Clear();
        foreach (var filter in filters)
        {
            _logFilter.Add(filter);
        }
    }
}
