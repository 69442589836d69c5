// Stand-in for the device plug-in of the home-screen widget: it keeps the timers that the game sets, each
// with its texts, due time and icon; nothing is shown. Timer ids start at 1 (0 means none was made).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WidgetBinding
{
    public class Timer
    {
        public string DisplayName { get; internal set; }
        public string CompletedDisplayName { get; internal set; }
        public DateTime FireTime { get; internal set; }
        public Texture2D Icon { get; internal set; }
    }

    static readonly Dictionary<int, Timer> timers = new Dictionary<int, Timer>();
    static int lastId;

    public static string AppName { get; private set; }

    public static IReadOnlyDictionary<int, Timer> Timers
    {
        get { return timers; }
    }

    public static void Init(string appName)
    {
        AppName = appName;
    }

    public static int SetTimer(string displayName, int seconds, string completedDisplayName)
    {
        timers[++lastId] = new Timer();
        SetTimer(lastId, displayName, seconds, completedDisplayName);
        return lastId;
    }

    public static void SetTimer(int timerId, string displayName, int seconds, string completedDisplayName)
    {
        if (timers.TryGetValue(timerId, out Timer timer))
        {
            timer.DisplayName = displayName;
            timer.CompletedDisplayName = completedDisplayName;
            timer.FireTime = DateTime.Now.AddSeconds(seconds);
        }
    }

    public static void SetIcon(int timerId, Texture2D icon)
    {
        if (timers.TryGetValue(timerId, out Timer timer))
        {
            timer.Icon = icon;
        }
    }

    public static void DeleteTimer(int timerId)
    {
        timers.Remove(timerId);
    }

    public static void ClearTimers()
    {
        timers.Clear();
    }
}
