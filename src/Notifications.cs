/*
 * Schedules local notifications through the NotificationsBase class and keeps the user's
 * permission answers in PlayerPrefs. A single instance is spawned on the persistent anchor and
 * hooked to app lifecycle events. On resume every pending notification is removed; on pause or
 * quit a reminder is scheduled a week out. CreateNotification maps game ids to fixed notification
 * ids and icon names on one default channel. CanAskForNotifs and MarkAskedForNotifs decide when a
 * permission prompt may appear and record the answers.
 */
using System;
using System.Text;
using DateTime = System.DateTime;
using UnityEngine;
using MIVEFEN.Notifications;
using MIVEFEN.Notifications.Internal;


public class Notifications : MIVEFEN.Notifications.Internal.NotificationsBase<Notifications> 
{
    private static Notifications instance = null;
    const string PrefsKey = "Notifs";
    const string DefaultChannelId = "defaultChannel";

    static bool initialized = false;
    bool nativeLogsEnabled = true;

    /// <summary>
    /// Calls Create on first access when no instance is set.
    /// </summary>
    public static Notifications Instance
    {
        get
        {
            if (!instance)
            {
                Create();
            }
            return instance;
        }
    }

    #region MethodLines
    /// <summary>
    /// Place on which User was asked for Notifs previously. 
    /// </summary>
    public enum Place
    {
        Fuel,
        Daily,
        Upgrade,
        Car
    }

    public static void Create()
    {
        instance = CreationHelper.SpawnScriptInstance<Notifications>(PersistentAnchor.Get());
        instance.Init();
    }

    /// <summary>
    /// Guarded by a static flag, so a second Create spawns a new object but skips loading, native
    /// setup and event subscription.
    /// </summary>
    private void Init()
    {
        if (!initialized)
        {
            Load();

            Allowed = true;
            if (Allowed)
            {
                InitInternal(nativeLogsEnabled);
            }
            // LaunchNotifId is captured before CancelAllNotifications removes pending
            // notifications.
            RefreshLaunchNotif();
            CancelAllNotifications();
            AppStateEventDispatcher.WillResume += instance.GameWillResume;
            AppStateEventDispatcher.WillPause += instance.GameWillPause;
            AppStateEventDispatcher.WillQuit += instance.GameWillQuit;
            initialized = true;
            
        }
    }

    /// <summary>
    /// Builds the only channel, which CreateNotification looks up by the same DefaultChannelId. It
    /// has low importance, with vibration on and sound off.
    /// </summary>
    protected override void InitChannels()
    {

        NotificationChannel defaultChannel = new NotificationChannel(DefaultChannelId);
        defaultChannel.DisplayName = "Basic notifications";
        defaultChannel.Description = "All of the notifications";
        defaultChannel.Importance = NotificationChannel.ChannelImportance.Low;
        defaultChannel.VibrationEnabled = true;
        defaultChannel.SoundEnabled = false;

        channels = new System.Collections.Generic.List<NotificationChannel>() { defaultChannel };
    }

    private void RefreshLaunchNotif()
    {
        LaunchNotifId = GetCurrentStartNotifIdString();
    }

    private void GameWillResume()
    {
        CancelAllNotifications();
    }

    private void GameWillPause()
    {
        SetStandardNotif();
    }

    private void GameWillQuit()
    {
        SetStandardNotif();
    }

    /// <summary>
    /// Start date is a week later but at time 17:00
    /// </summary>
    private void SetStandardNotif()
    {
        if (Allowed)
        {
            DateTime wStart = DateTime.Now.AddDays(7);
            // Subtracting TimeOfDay gives midnight, then 17 hours are added. Example: paused on a
            // Tuesday at 09:30, the reminder fires the next Tuesday at 17:00.
            wStart = wStart.Subtract(wStart.TimeOfDay.Add(new TimeSpan(0, 0, 0))).AddHours(17);
            CreateNotification("reminder", wStart, "Opponents are waiting for You", "Start your Engine and Race!");
        }
    }

    /// <summary>
    /// Prefixed ids upgnotif and carnotif collapse to upgrade and car. Each known kind then gets a
    /// fixed id from 0 to 7 and an icon name. An unknown id keeps id 0 and the icon ic_notif,
    /// sharing id 0 with dailyfailed. Nothing is scheduled while Allowed is false.
    /// </summary>
    public void CreateNotification(string gameId, DateTime date, string title, string message)
    {
        if (Allowed)
        {
            var id = 0;
            string androidImageName = "ic_notif";
            string cleanId;
            if (gameId.StartsWith("upgnotif"))
            {
                cleanId = "upgrade";
            }
            else if (gameId.StartsWith("carnotif"))
            {
                cleanId = "car";
            }
            else
            {
                cleanId = gameId;
            }
            if (cleanId.Equals("dailyfailed"))
            {
                id = 0;
                androidImageName = "not_7days";
            }
            else if (cleanId.Equals("dailycompleted"))
            {
                id = 1;
                androidImageName = "not_7days";
            }
            else if (cleanId.Equals("dailyreminder"))
            {
                id = 2;
                androidImageName = "not_mostwanted";
            }
            else if (cleanId.Equals("fuelrefill"))
            {
                id = 3;
                androidImageName = "not_fuel";
            }
            else if (cleanId.Equals("starterpack"))
            {
                id = 4;
                androidImageName = "not_promo";
            }
            else if (cleanId.Equals("upgrade"))
            {
                id = 5;
                androidImageName = "not_upgrades";
            }
            else if (cleanId.Equals("car"))
            {
                id = 6;
                androidImageName = "not_car";
            }
            else if (cleanId.Equals("reminder"))
            {
                id = 7;
                androidImageName = "not_7days";
            }
            // Same channel id as the one built in InitChannels.
            NotificationChannel channel = GetChannel(DefaultChannelId);
            Notification notif = new Notification(id, channel);
            notif.IconName = androidImageName;
            notif.TimeToFire = date;
            notif.Status = "Racing Xtreme";
            notif.Title = title;
            notif.Content = message;

            SetNotification(notif);
        }
        else
        {


        }
    }

    public void CancelAllNotifications()
    {
        RemoveAll(true);
    }
    #endregion

    #region Properties
    public static string LaunchNotifId { get; private set; }
    #endregion

    #region SavesLoadOptions
    public static bool AskedAboutNotifsFuel { get; private set; }
    public static bool AskedAboutNotifsDaily { get; private set; }
    public static bool AskedAboutNotifsUpgrade { get; private set; }
    public static bool AskedAboutNotifsCar { get; private set; }
    public static bool Allowed { get; private set; }
    public static bool AskedAboutNotifsThisSession { get; private set; }

   
    /// <summary>
    /// Writes five flags as dot-joined ToBit values, in the order Allowed, Fuel, Daily, Upgrade,
    /// Car. Load reads them back by position.
    /// </summary>
    static void Save()
    {
        PlayerPrefs.SetString(PrefsKey, (Allowed).ToBit() + "." + (AskedAboutNotifsFuel).ToBit()
            + "." + (AskedAboutNotifsDaily).ToBit() + "." + (AskedAboutNotifsUpgrade).ToBit()
            + "." + (AskedAboutNotifsCar).ToBit());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An empty or missing string leaves every flag false. A string with only two fields sets just
    /// Allowed and Fuel; a longer one also reads fields 2 to 4. AskedAboutNotifsThisSession is
    /// never stored, so each session starts with it false.
    /// </summary>
    static void Load()
    {
        string settings = PlayerPrefs.GetString(PrefsKey);
        if (!string.IsNullOrEmpty(settings))
        {
            var settingsSplited = settings.Split('.');
            Allowed = settingsSplited[0] == "1";
            AskedAboutNotifsFuel = (settingsSplited[1] == "1");
            if (settingsSplited.Length > 2)
            {
                AskedAboutNotifsDaily = (settingsSplited[2] == "1");
                AskedAboutNotifsUpgrade = (settingsSplited[3] == "1");
                AskedAboutNotifsCar = (settingsSplited[4] == "1");
            }
        }
    }
    #endregion
    #region methods
    /// <summary>
    /// Allowed says if User has already allowed notifs. That true value is valid.
    /// AskedAboutNotifsPlace are flags and are writhed to memory if User was asked.
    /// </summary>
    public void MarkAskedForNotifs(Place place, bool allowed)
    {
        // Only the given place's flag is set, and only to true, so a refusal still counts as asked
        // for that place.
        switch (place)
        {
            case Place.Fuel:
                AskedAboutNotifsFuel = true;
                break;
            case Place.Daily:
                AskedAboutNotifsDaily = true;
                break;
            case Place.Upgrade:
                AskedAboutNotifsUpgrade = true;
                break;
            case Place.Car:
                AskedAboutNotifsCar = true;
                break;
        }

        // Native setup runs only on the first allow. A later refusal never clears Allowed here.
        if (allowed && !Allowed)
        {
            Allowed = true;
            InitInternal(nativeLogsEnabled);
        }

        // Persists after every answer, so the asked flags survive restarts.
        Save();
    }

    /// <summary>
    /// Returns true at most once per session, because a true result also sets
    /// AskedAboutNotifsThisSession. That flag is not saved, so the next session may ask again at a
    /// place not yet asked. Once Allowed is true, no place is asked.
    /// </summary>
    public static bool CanAskForNotifs(Place place)
    {
        if (Allowed)
        {
            return false;
        }

        if (AskedAboutNotifsThisSession)
        {
            return false;
        }

        switch (place)
        {
            case Place.Fuel:
                if (!AskedAboutNotifsFuel) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsFuel;
            case Place.Daily:
                if (!AskedAboutNotifsDaily) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsDaily;
            case Place.Upgrade:
                if (!AskedAboutNotifsUpgrade) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsUpgrade;
            case Place.Car:
                if (!AskedAboutNotifsCar) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsCar;
            default:
                return false;
        }
    }
    #endregion

}
