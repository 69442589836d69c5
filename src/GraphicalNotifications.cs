/*
 * Maps game-side notification ids to timer ids returned by WidgetBinding, and gives each timer an
 * icon from a small table loaded in Init. SetTimer updates an existing timer or creates a new one.
 * CancelTimer and CancelAllTimers remove timers from both the widget and the map, and every resume
 * clears all timers. SetWatch separately passes fuel-refill and tier data to WatchGlanceBinding
 * and saves it.
 */
using System.Collections.Generic;
using DateTime = System.DateTime;
using UnityEngine;

public static class GraphicalNotifications
{    
    /// <summary>
    /// Maps game id to widget timer id. An entry exists only for a timer that was created with a
    /// non-zero id.
    /// </summary>
    private static Dictionary<string, int> graphicalNotifs = new Dictionary<string, int>();
    private static Dictionary<string, Texture2D> icons = new Dictionary<string, Texture2D>();

    #region MethodLines
    /// <summary>
    /// Must run only once: a second call would add the same icon keys again, and Dictionary.Add
    /// throws on duplicates. Existing widget timers are cleared before the resume handler is
    /// attached.
    /// </summary>
    public static void Init()
    {
        WidgetBinding.Init("Racing Xtreme");
        WatchGlanceBinding.SetLocalizedTexts(string.Empty, string.Empty);

        CancelAllTimers();

        AppStateEventDispatcher.WillResume += GameWillResume;

        //daily, fuel, starterpack, car, upgrade
        icons.Add("daily", (Texture2D)Resources.Load("WidgetIcons/noticon_mostwanted"));
        icons.Add("fuel", (Texture2D)Resources.Load("WidgetIcons/noticon_fuel"));
        icons.Add("starterpack", (Texture2D)Resources.Load("WidgetIcons/noticon_logo"));
        icons.Add("car", (Texture2D)Resources.Load("WidgetIcons/noticon_car"));
        icons.Add("upgrade", (Texture2D)Resources.Load("WidgetIcons/noticon_upgrades"));
    }

    /// <summary>
    /// seconds - in this time period will notification to be fired. 
    /// </summary>
    public static void SetTimer(string id, string displayName, string completedDisplayName, int seconds)
    {
        if (graphicalNotifs.ContainsKey(id))
        {
            WidgetBinding.SetTimer(graphicalNotifs[id], displayName, seconds, completedDisplayName);
            SetIcon(id, graphicalNotifs[id]);
        }
        else
        {
            int curTimer = WidgetBinding.SetTimer(displayName, seconds, completedDisplayName);
            // A returned 0 is not stored, so a later call with the same id tries to create a fresh
            // timer.
            if (curTimer != 0)
            {
                graphicalNotifs.Add(id, curTimer);
                SetIcon(id, curTimer);
            }
        }
    }

    /// <summary>
    /// Ids starting with upgnotif or carnotif share the upgrade and car icons. Any other id is used
    /// as the key itself, so it must be one of the five keys added in Init, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private static void SetIcon(string id, int timerId)
    {
        if (id.StartsWith("upgnotif"))
        {
            WidgetBinding.SetIcon(timerId, icons["upgrade"]);
        }
        else if (id.StartsWith("carnotif"))
        {
            WidgetBinding.SetIcon(timerId, icons["car"]);
        }
        else
        {
            WidgetBinding.SetIcon(timerId, icons[id]);
        }
    }

    public static void CancelTimer(string id)
    {
        if (graphicalNotifs.ContainsKey(id))
        {
            // The entry is removed from the map before the widget timer is deleted. Unknown ids
            // are ignored.
            int curTimer = graphicalNotifs[id];
            graphicalNotifs.Remove(id);
            WidgetBinding.DeleteTimer(curTimer);
        }
    }

    public static void CancelAllTimers()
    {
        WidgetBinding.ClearTimers();
        graphicalNotifs.Clear();
    }

    public static void SetWatch(int maxFuel, DateTime startTime, double reloadDuration, int tier, string tierLabel)
    {
        WatchGlanceBinding.SetFuelTimer(startTime, reloadDuration, maxFuel);
        WatchGlanceBinding.SetTier(tier, tierLabel);
        WatchGlanceBinding.Save();
    }

    private static void GameWillResume()
    {
        CancelAllTimers();
    }

    private static string GetTag()
    {
        return "[GraphicalNotifs] ";
    }
    #endregion
}
