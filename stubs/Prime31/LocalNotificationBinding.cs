// Stand-in for the device plug-in of local notifications: the app's notification channels, the notifications it
// schedules, each under an id (scheduling an id again replaces it), cancelling, and the id of the notification
// that the app was opened from. Nothing is shown: a notification whose time has come stays in the list as shown
// in the tray until the app clears it. OpenFrom stands for the player tapping one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LocalNotificationBinding
{
    static readonly HashSet<string> channels = new HashSet<string>();
    static readonly Dictionary<int, DateTime> notifications = new Dictionary<int, DateTime>();
    static bool logging;
    static int launchId = -1;

    /// <summary>The fire times of the notifications scheduled and not cancelled, by id, those already shown included.</summary>
    public static IReadOnlyDictionary<int, DateTime> Notifications
    {
        get { return notifications; }
    }

    public static void SetLogging(bool enabled)
    {
        logging = enabled;
    }

    public static void CreateChannel(string id, string name, string description, int importance, bool vibrate, bool sound)
    {
        channels.Add(id);
    }

    /// <summary>As the system does, a notification for a channel that was never created is dropped.</summary>
    public static void Schedule(int id, string channelId, DateTime fireTime, string title, string text, string subtitle, string smallIcon)
    {
        if (!channels.Contains(channelId))
        {
            Debug.LogWarning("[LocalNotifications] no channel \"" + channelId + "\": notification " + id + " dropped");
            return;
        }
        notifications[id] = fireTime;
        Log("scheduled " + id + " for " + fireTime.ToString("yyyy-MM-dd HH:mm"));
    }

    /// <summary>Cancels the notifications not yet due; with clearShown, also removes the shown ones from the tray.</summary>
    public static void CancelAll(bool clearShown)
    {
        DateTime now = DateTime.Now;
        foreach (int id in notifications.Where(n => clearShown || n.Value > now).Select(n => n.Key).ToList())
        {
            notifications.Remove(id);
            Log("cancelled " + id);
        }
    }

    /// <summary>The id of the notification that the app was opened from, or -1.</summary>
    public static int GetLaunchNotificationId()
    {
        return launchId;
    }

    /// <summary>The player opens the app by tapping notification id: it leaves the tray and is the launch notification.</summary>
    public static void OpenFrom(int id)
    {
        if (!notifications.Remove(id))
        {
            throw new ArgumentException("There is no notification " + id + " to open the app from.");
        }
        launchId = id;
    }

    static void Log(string message)
    {
        if (logging)
        {
            Debug.Log("[LocalNotifications] " + message);
        }
    }
}
