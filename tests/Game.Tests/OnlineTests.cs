/*
 * Runs the game's online services, ads, local notifications, rating prompt and analytics through
 * scripted service classes, checking what reaches them. The constructor captures every log line
 * that starts with "[Analytics", so tests can compare the events reported. Most tests begin with
 * StartGame; they then change player, tutorial or session data, step frames, or send pause, quit
 * and network changes through Engine. After that they read the counters, saved files and
 * dictionaries that the service classes expose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// Leaderboard id that total cash is expected to be posted under. The Scores dictionary is
    /// keyed by it.
    /// </summary>
    const string TotalCashBoard = "CgkIgOX-0L4EEAIQLQ";

    /// <summary>
    /// xUnit builds a new class instance for each test, so each test starts with its own empty
    /// list.
    /// </summary>
    readonly List<string> analytics = new List<string>();

    public OnlineTests()
    {
        Application.logMessageReceived += (line, stack, type) =>
        {
            if (line.StartsWith("[Analytics"))
            {
                analytics.Add(line);
            }
        };
    }

    // In the menu, as Global.Init and LateInit start the game; then a second for sign-in and the startup cloud load.
    static void StartGame()
    {
        SceneManager.LoadScene("Menu");
        Global.Init();
        Global.LateInit();
        RunFrames(30);
    }

    static byte[] Snapshot(int cash)
    {
        // Builds a saved-game payload whose second dot-separated player field is the value the
        // tests read back as cash, with every other field fixed. For example, Snapshot(4321) gives
        // "1.4321.5.1.0.0.0.10.0.0".
        return Encoding.UTF8.GetBytes("{\"player\":\"1." + cash + ".5.1.0.0.0.10.0.0\",\"totalraces\":\"8\"}");
    }

    [Fact]
    public void SigningInUploadsNothingUntilTheTutorialIsDone()
    {
        StartGame();
        Assert.True(GameServices.IsPlayerAuthenticated());
        // Cash added before the tutorial ends must not write the Main saved game. After the step
        // is finished, the next save is expected to hold the current save string.
        PlayerData.AddCash(700);
        RunFrames(5);
        Assert.False(File.Exists(PlayGamesStandIn.SavedGamePath("Main")));

        TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
        PlayerData.AddCash(50);
        RunFrames(5);
        Assert.Contains(PlayerData.GetSaveString(), File.ReadAllText(PlayGamesStandIn.SavedGamePath("Main")));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FreshInstallSigningInTakesTheCashFromTheNewerSnapshot(bool conflicting)
    {
        // Conflicting: the newer version is another device's offline commit, kept beside an older one.
        if (conflicting)
        {
            // An older commit, giving the conflicting one below a version to conflict with.
            PlayGamesStandIn.CommitFromOtherDevice("Main", Snapshot(100), DateTime.Now.AddHours(-2));
        }
        // The hour-old snapshot is the newer one, so start-up is expected to take its cash and
        // resolve any conflict.
        PlayGamesStandIn.CommitFromOtherDevice("Main", Snapshot(4321), DateTime.Now.AddHours(-1), conflicting);

        StartGame();

        Assert.Equal(4321, (int)PlayerData.Cash);
        Assert.False(PlayGamesStandIn.HasConflict("Main"));
    }

    [Fact]
    public void ScoreReportedWhileSignedOutIsSentAfterSignInKeepingTheBetterValue()
    {
        PlayGamesStandIn.RefuseSignIn();
        StartGame();
        RunFrames(30);
        // Both reports are held while signed out. After sign-in only the better value, 500, is
        // sent, and the queue stored in PlayerPrefs no longer names the board.
        GameServices.TryReportTotalCash(500);
        GameServices.TryReportTotalCash(300);
        RunFrames(2);
        Assert.Empty(PlayGamesStandIn.Scores);

        PlayGamesStandIn.SignInAs("Ann");
        Assert.True(GameServices.AuthenticatePlayer());
        RunFrames(30);

        Assert.Equal(500, PlayGamesStandIn.Scores[TotalCashBoard]);
        Assert.DoesNotContain(TotalCashBoard, PlayerPrefs.GetString("SavedReportScoreData"));
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void LoaderShowsTheEntryInterstitialOnlyToANonPremiumPlayer(bool premium, int shown)
    {
        SceneManager.LoadScene("Loader");
        var root = new GameObject("Loader");
        // The Loader is added to an inactive object, so waitLabel and bar are set before it wakes.
        root.SetActive(false);
        Loader loader = root.AddComponent<Loader>();
        loader.waitLabel = root.AddComponent<TextMesh>();
        loader.bar = root.AddComponent<ProgressBar>();
        root.SetActive(true);
        // RunUntil steps frames of 1/30 s, at most 30, until the session counter has started.
        Assert.True(Engine.RunUntil(() => GameSessionInfo.sessionNumber > 0, 1f / 30f, 30));

        ProfileData.FuelUsed(50);
        if (premium)
        {
            PlayerData.SetPremium();
        }

        // Waits up to 600 frames for the loader to be destroyed and the Menu scene to become
        // active. Only the non-premium run is expected to show one interstitial.
        Assert.True(Engine.RunUntil(() => loader == null && SceneManager.GetActiveScene().name == "Menu", 1f / 30f, 600));
        Assert.Equal(shown, AdsStandIn.InterstitialsShown);
    }

    [Fact]
    public void RewardedVideoWatchedFromTheResultsRefillsTheFuel()
    {
        StartGame();
        // Spending 8 leaves the tank short, so the reward's refill to MaxFuel shows. The close
        // event and a true response are each expected once.
        PlayerData.TrySpendingFuel(8);
        var results = new GameObject("ResultsPane").AddComponent<ResultsPane>();
        int closes = 0;
        var responses = new List<bool>();
        AdManager.Instance.RewardedVideoClosedEvent += rewarded => closes++;
        AdManager.Instance.RewardedResponseEvent += responses.Add;

        results.Invoke("FreeFuelAction", 0f);
        RunFrames(5);

        Assert.Equal(1, AdsStandIn.RewardedVideosShown);
        Assert.Equal(PlayerData.MaxFuel, (int)PlayerData.Fuel);
        Assert.Equal(1, closes);
        Assert.Equal(new[] { true }, responses);
    }

    [Fact]
    public void RewardedVideoWithoutFillIsRequestedAgainTenSecondsLater()
    {
        // With no fill during start-up the first request fails. 240 frames later the video is
        // still not ready; after 90 more frames it is.
        AdsStandIn.NoFill = true;
        StartGame();
        AdsStandIn.NoFill = false;
        RunFrames(8 * 30);
        Assert.False(AdManager.IsRewardedVideoReady());

        RunFrames(3 * 30);
        Assert.True(AdManager.IsRewardedVideoReady());
    }

    [Fact]
    public void PausingSchedulesOneReminderAndResumingClearsIt()
    {
        // Opened from the last run's reminder.
        LocalNotificationBinding.CreateChannel("defaultChannel", "", "", 2, true, false);
        // Notification 7 is scheduled and marked as the one the app opened from, so start-up
        // records its id as the launch notification.
        LocalNotificationBinding.Schedule(7, "defaultChannel", DateTime.Now, "", "", "", "");
        LocalNotificationBinding.OpenFrom(7);
        StartGame();
        Assert.Equal("7", Notifications.LaunchNotifId);

        // Pausing is expected to schedule exactly one reminder, keyed 7, at 17:00 seven days from
        // today. Resuming clears it.
        Engine.SendApplicationPause(true);
        var reminder = Assert.Single(LocalNotificationBinding.Notifications);
        Assert.Equal(7, reminder.Key);
        Assert.Equal(DateTime.Today.AddDays(7).AddHours(17), reminder.Value);

        Engine.SendApplicationPause(false);
        Assert.Empty(LocalNotificationBinding.Notifications);
    }

    [Fact]
    public void PausingSchedulesTheDeliveryStarterPackAndDailyRaceAndResumingClearsThem()
    {
        StartGame();
        // Buying car 11 starts a delivery. With a starter pack and a daily day in place, pausing
        // schedules id 6 at the delivery end, id 4 about 47 hours out and id 2 at next midnight,
        // plus three widget timers.
        PlayerData.AddCash(18000);
        CarManager.Instance.BuyCar("11", false);
        TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
        PromotionManager.Create();
        RaceManager.Instance.GetCurrentDailyDay();

        Engine.SendApplicationPause(true);
        var notifications = LocalNotificationBinding.Notifications;
        Assert.Equal(CarManager.Instance.GetPlayerCar("11").deliveryEnd.Value.ToLocalTime(), notifications[6]);
        Assert.InRange(notifications[4], DateTime.Now.AddHours(46.9), DateTime.Now.AddHours(47));
        Assert.Equal(DateTime.Today.AddDays(1), notifications[2]);
        Assert.Equal(new[] { "Daily race", "New car", "Starter pack" }, WidgetBinding.Timers.Values.Select(t => t.DisplayName).OrderBy(n => n));

        Engine.SendApplicationPause(false);
        Assert.Empty(notifications);
        Assert.Empty(WidgetBinding.Timers);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RatePromptShowsOnceItsConditionsAreMetAndNeverAgainAfterARating(bool rated)
    {
        StartGame();
        RaterWindow window = UnityEngine.Object.Instantiate(Resources.Load<MenuControl>("Prefabs/Menu")).raterWindow;
        // These values meet every rating condition except the win streak, so raising WonInARow to
        // 2 opens the window.
        GameSessionInfo.sessionNumber = 3;
        GameSessionInfo.totalGameCount = 3;
        GameSessionInfo.GameBalance = 2;
        GameSessionInfo.WonInARow = 1;
        RunFrames(2);
        Assert.False(window.IsActive());

        GameSessionInfo.WonInARow = 2;
        RunFrames(2);
        Assert.True(window.IsActive());

        if (rated)
        {
            // A high rating is expected to open one URL and log answer.high, while NoAction logs
            // answer.later.
            window.HighAction();
            window.EscapeButtonAction();
        }
        else
        {
            window.NoAction();
        }
        RunFrames(2);
        Assert.False(window.IsActive());
        Assert.Equal(rated ? 1 : 0, Engine.OpenedUrls.Count);
        Assert.Contains(analytics, line => line.Contains("choice=answer." + (rated ? "high" : "later")));

        // The next session's rater asks again only after "later".
        UnityEngine.Object.Destroy(StandardRater407.Instance.gameObject);
        RunFrames(1);
        StandardRater407.Instance.Init();
        RunFrames(2);
        Assert.Equal(!rated, window.IsActive());
    }

    [Fact]
    public void FirstSessionEndSendsItsPendingEventsOnceWithAllTheirParameters()
    {
        // Both 1st_session_1tut entries merge into one event. Nothing is logged through pause,
        // quit and report; Analytics.Init then sends each event once, adding session_length to the
        // end event.
        Analytics.AddPendingEvent("1st_session_end", new Dictionary<string, object> { { "tierpack_popup", 1 } });
        Analytics.AddPendingEvent("1st_session_1tut", new Dictionary<string, object> { { "tut_race1_start", 1 } });
        Analytics.AddPendingEvent("1st_session_1tut", new Dictionary<string, object> { { "tut_race1_finish", 1 } });
        new GameObject("Timer").AddComponent<FirstSessionAnalyticsTimer>();
        RunFrames(60);

        Engine.SendApplicationPause(true);
        Engine.SendApplicationQuit();
        Analytics.ReportPendingEvent("1st_session_end");
        Assert.Empty(analytics);

        Analytics.Init();
        Assert.Equal(new[] {
            "[Analytics/events] 1st_session_end {tierpack_popup=1, session_length=2}",
            "[Analytics/events] 1st_session_1tut {tut_race1_start=1, tut_race1_finish=1}" }, analytics);
    }

    [Fact]
    public void SocialWindowClosesWithTheNoNetPopupWhenTheNetworkGoes()
    {
        StartGame();
        var window = UnityEngine.Object.Instantiate(Resources.Load<SocialPromotionWindow>("Prefabs/SocialPromotionWindow"));
        window.Show();
        RunFrames(2);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Popup>());

        // Losing the network is expected to show a popup, and its button also closes the social
        // window.
        Engine.SetInternetReachability(NetworkReachability.NotReachable);
        RunFrames(2);
        UnityEngine.Object.FindObjectOfType<Popup>().ButtonAction(0);
        Assert.False(window.IsActive());
    }
}
