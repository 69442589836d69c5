/*
 * Brings up the game's managers and services in two guarded phases: Init at startup and LateInit
 * afterwards. Each flag lets its phase's body run at most once per process. Inside Init the calls
 * run in the written order, so CarManager exists before PlayerData loads and before its deliveries
 * are reported to Analytics. ForceReload re-runs the Load methods of managers created in both
 * phases, including TutorialManager and AchievementManager from LateInit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public static class Global
{
    static bool initialized = false;
    static bool lateInitialized = false;

    public static bool debugGUIEnabled = false;

    public static void Init()
    {
        if (!initialized)
        {
            AppStateEventDispatcher.Create();
            GameServices.Init();
            DistributedPrefs.Init();
            SaveManager.Create();
            GameData.Init();
            CarManager.Create();
            RaceManager.Create();
            PlayerData.Load();

            Options.Load();
            ProfileData.Load();

            StoreManager.Init();
            EscapeButtonHandler.Init();
            PopupManager.Init();
            DOTween.Init(false, true, LogBehaviour.Default);

            TapjoyManager.Init();
            Notifications.Create();
            GraphicalNotifications.Init();
            Analytics.Init();
            CarManager.Instance.ReportCarDeliveriesToAnalytics();
            initialized = true;
            AdManager.Instance.Init();
            Connectivity.Init();
        }
    }

    public static void LateInit()
    {
        if (!lateInitialized)
        {
            FreeFuelTimer.Create();
            TutorialManager.Create();
            AchievementManager.Create();
            PromotionManager.Create();
            // Increments and stores the session counter. The lateInitialized guard means this
            // counts once per process, not once per LateInit call.
            GameSessionInfo.Init();

            StandardRater407.Instance.Init();
            DateTimeStore.Init();
            lateInitialized = true;
        }
    }

    /// <summary>
    /// When loadFromManager is true, SaveManager loads ahead of all the per-system loads.
    /// RefreshTut comes after the tutorial data has been reloaded.
    /// </summary>
    public static void ForceReload(bool loadFromManager = false)
    {
        if (loadFromManager)
        {
            SaveManager.Instance.Load();
        }
        AchievementManager.Instance.Load();
        CarManager.Instance.Load();
        PromotionManager.Instance.Load();
        RaceManager.Instance.Load();
        PlayerData.Load();
        ProfileData.Load();
        StoreManager.Load();
        TutorialManager.Instance.Load();
        TutorialManager.Instance.RefreshTut();
    }

    /// <summary>
    /// True while the active scene is named Loader.
    /// </summary>
    public static bool PauseEventSuppressed()
    {
        return SceneManager.GetActiveScene().name.Equals("Loader");
    }
}
