using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

// GooglePlayGames 0.9.50 was used at the time of this writing
// Check the changelogs at https://github.com/playgameservices/play-games-plugin-for-unity/releases for important changes
public static class GameServices {
    /// <summary>
    /// Guards Init so the platform is configured and activated only once per run; later calls
    /// return immediately.
    /// </summary>
    private static bool initialized = false;

    /// <summary>
    /// PlayerPrefs key holding 1 or 0; a missing key reads as 1, so a fresh install tries to sign
    /// in on startup.
    /// </summary>
    private const string AutoLogPrefsKey = "CanAutoLogGPS";
    // these names need to match the snapshot name and description as shown in
    // the Google Play Developer Console
    private const string MainSaveName = "Main";

    // set once https://developers.google.com/games/services/console/enabling
    //                 to get your share link in the Testing section of GPS dashboard
    public static string defaultShareMessage = string.Empty;
    public static string defaultShareUrl = string.Empty;

    private static bool logEnabled = true;

    private static bool isLoadingSnapshot;

    public static event Action PlayerAuthdEvent;
    public static event Action PlayerAuthFailedEvent;

    /// <summary>
    /// Runs once after the next successful sign-in and is then cleared; a failed sign-in clears it
    /// too so a stale action cannot fire later.
    /// </summary>
    public static event Action afterSignInAction;
	/// <summary>
	/// Set once the startup cloud load is resolved (loaded, empty, failed or skipped); until then a
	/// sign-in triggers a snapshot load.
	/// </summary>
	private static bool firstSnapshotProcessed;
	/// <summary>
	/// Blocks overlapping Authenticate calls; cleared in both the success and failure handlers.
	/// </summary>
	private static bool isAuthenticating = false;

    public static bool IsAuthenticating {
        get { return isAuthenticating; }
    }

    public static bool CanAutoAuth {
        get { return PlayerPrefs.GetInt(AutoLogPrefsKey, 1) == 1; }
        set {
            PlayerPrefs.SetInt( AutoLogPrefsKey, value ? 1 : 0 );
            PlayerPrefs.Save();
        }
    }

    public static bool useGoogleDrive = true;

    // we use these dictionaries to map from the achievement's id to the version in the play store
    // those ids are provided by google, you don't need to change them, like:
    // IKnowToStart = "CgkIgOX-0L4EEAIQAg";
    private static readonly Dictionary<AchievID, string> achievIDMap = new Dictionary<AchievID, string>() {
        { AchievID.ExampleAchieve, "empty_id" },
        { AchievID.ShiftingMaster, "CgkIgOX-0L4EEAIQAQ" },
        { AchievID.StartingMaster, "CgkIgOX-0L4EEAIQAg" },
        { AchievID.IKnowHowToShift, "CgkIgOX-0L4EEAIQAw" },
        { AchievID.IKnowHowToStart, "CgkIgOX-0L4EEAIQBA" },
        { AchievID.LuckyDriver, "CgkIgOX-0L4EEAIQBQ" },
        { AchievID.SkilledDriver, "CgkIgOX-0L4EEAIQBg" },
        { AchievID.MasterDriver, "CgkIgOX-0L4EEAIQBw" },
        { AchievID.SerialWinner, "CgkIgOX-0L4EEAIQCA" },
        { AchievID.ThisIsYourDay, "CgkIgOX-0L4EEAIQCQ" },
        { AchievID.LoyalCustomer, "CgkIgOX-0L4EEAIQCg" },
        { AchievID.CarCollector, "CgkIgOX-0L4EEAIQCw" },
        { AchievID.ShoppingManiac, "CgkIgOX-0L4EEAIQDA" },
        { AchievID.UpgradesManiac, "CgkIgOX-0L4EEAIQDQ" },
        { AchievID.DocksBossBattlesCompleted, "CgkIgOX-0L4EEAIQDg" },
        { AchievID.DocksAllRacesCompleted, "CgkIgOX-0L4EEAIQDw" },
        { AchievID.SuburbsBossBattlesCompleted, "CgkIgOX-0L4EEAIQEA" },
        { AchievID.SuburbsAllRacesCompleted, "CgkIgOX-0L4EEAIQEQ" },
        { AchievID.HighwayBossBattlesCompleted, "CgkIgOX-0L4EEAIQEg" },
        { AchievID.HighwayAllRacesCompleted, "CgkIgOX-0L4EEAIQEw" },
        { AchievID.LittleAsiaBossBattlesCompleted, "CgkIgOX-0L4EEAIQFA" },
        { AchievID.LittleAsiaAllRacesCompleted, "CgkIgOX-0L4EEAIQFQ" },
        { AchievID.DowntownBossBattlesCompleted, "CgkIgOX-0L4EEAIQFg" },
        { AchievID.DowntownAllRacesCompleted, "CgkIgOX-0L4EEAIQFw" },
        { AchievID.EngineTweaker, "CgkIgOX-0L4EEAIQGA" },
        { AchievID.NitrousTweaker, "CgkIgOX-0L4EEAIQGQ" },
        { AchievID.IntakeTweaker, "CgkIgOX-0L4EEAIQGg" },
        { AchievID.TurboTweaker, "CgkIgOX-0L4EEAIQGw" },
        { AchievID.BodyTweaker, "CgkIgOX-0L4EEAIQHA" },
        { AchievID.TiresTweaker, "CgkIgOX-0L4EEAIQHQ" },
        { AchievID.GearboxTweaker, "CgkIgOX-0L4EEAIQHg" },
        { AchievID.JustOneMoreRace, "CgkIgOX-0L4EEAIQHw" },
        { AchievID.Millionare, "CgkIgOX-0L4EEAIQIA" },
        { AchievID.CarOfYourDreams, "CgkIgOX-0L4EEAIQIQ" },
        { AchievID.Master, "CgkIgOX-0L4EEAIQIg" },
        { AchievID.LoyalPlayer, "CgkIgOX-0L4EEAIQIw" },
        { AchievID.ModifiedRacer, "CgkIgOX-0L4EEAIQJA" },
        { AchievID.DocksKing, "CgkIgOX-0L4EEAIQJQ" },
        { AchievID.SuburbsKing, "CgkIgOX-0L4EEAIQJg" },
        { AchievID.HighwayKing, "CgkIgOX-0L4EEAIQJw" },
        { AchievID.LittleAsiaKing, "CgkIgOX-0L4EEAIQKA" },
        { AchievID.DowntownKing, "CgkIgOX-0L4EEAIQKQ" },
    };

    /// <summary>
    /// Both ExampleLeaderboard and empty_id map to the same placeholder string, which is the target
    /// used when no tier leaderboard matches.
    /// </summary>
    private static readonly Dictionary<LeaderboardID, string> leaderboardIDMap = new Dictionary<LeaderboardID, string>() {
        { LeaderboardID.ExampleLeaderboard, "empty_id" },
        { LeaderboardID.AllPerfectStarts, "CgkIgOX-0L4EEAIQKg" },
        { LeaderboardID.AllPerfectShifts, "CgkIgOX-0L4EEAIQKw" },
        { LeaderboardID.TotalDistance, "CgkIgOX-0L4EEAIQLA" },
        { LeaderboardID.TotalCashEarned, "CgkIgOX-0L4EEAIQLQ" },
        { LeaderboardID.CollectedCars, "CgkIgOX-0L4EEAIQLg" },
        { LeaderboardID.Tier_1_BestTimeQuarterMile, "CgkIgOX-0L4EEAIQLw" },
        { LeaderboardID.Tier_2_BestTimeQuarterMile, "CgkIgOX-0L4EEAIQMQ" },
        { LeaderboardID.Tier_3_BestTimeQuarterMile, "CgkIgOX-0L4EEAIQMg" },
        { LeaderboardID.Tier_4_BestTimeQuarterMile, "CgkIgOX-0L4EEAIQMw" },
        { LeaderboardID.Tier_5_BestTimeQuarterMile, "CgkIgOX-0L4EEAIQNA" },
        { LeaderboardID.PersonalBestTimeQuarterMile, "CgkIgOX-0L4EEAIQNQ" },
        { LeaderboardID.empty_id, "empty_id" }
    };

    private static PlayGamesPlatform gpgs;

    public static string snapProgress;

    // by default, we only try to authenticate if the user earlier decided he wanted to.
    // however, during the initialization process we call the method with failOnFail set to YES
    // this is to make it so the first time the user opens the game, he's already asked to log in to play store and games services (Google Play Games in Android)
    private static bool retryAuthOnFail;

    /// <summary>
    /// Startup sign-in: silent first, and on failure one more non-silent attempt because
    /// retryAuthOnFail is set here.
    /// </summary>
    private static void InitialPlayerAuth() {
		retryAuthOnFail = true;
		AuthenticatePlayer(true);
    }

    /// <summary>
    /// Returns true only when a new sign-in request was started; false if already signed in or a
    /// request is still pending.
    /// </summary>
    public static bool AuthenticatePlayer(bool silent = false)
    {
        if (IsPlayerAuthenticated()) {
            return false;
        }

        if (isAuthenticating)
        {
            return false;
        }

        // Set before calling Authenticate so a re-entrant call from the callback path is rejected.
        isAuthenticating = true;
        gpgs.Authenticate(
            (bool success, string msg) => PlayerAuthFinished(success, msg, silent), silent);
        return true;
    }

    private static GameServicesAuthChecker authChecker;

    public static void Init() {
        if (initialized) {
            // we already initialized
            return;
        }
        initialized = true;
        var config = new PlayGamesClientConfiguration.Builder()
        // enables saving game progress
        .EnableSavedGames()
        .Build();

        // initializes the singleton instance
        PlayGamesPlatform.InitializeInstance(config);

        // Activate the Google Play Games platform, this will make it become the default ISocialPlatform
        PlayGamesPlatform.Activate();

        // sets up the social object
        gpgs = (PlayGamesPlatform) Social.Active;

        // if the user has disabled the service manually, we skip trying to auth the user
        if (CanAutoAuth) {
            // FirstSnapshotProcessed is called later from the sign-in callbacks in this branch.
            InitialPlayerAuth();
        } else {
            // No sign-in means no cloud load, so the loader is released right away.
            FirstSnapshotProcessed("Autologin disabled");
        }

        if ( !useGoogleDrive ) {
            // Can run after InitialPlayerAuth, since sign-in may still be pending;
            // PlayerAuthSuccess then skips the load because this flag is already set.
            FirstSnapshotProcessed("Google drive disabled");
        }
    }

    /// <summary>
    /// Marks the startup load resolved and lets the Loader continue; may be called more than once,
    /// which repeats LoadManualStart.
    /// </summary>
    private static void FirstSnapshotProcessed(string message) {
		firstSnapshotProcessed = true;

		if(Loader.instance != null) {
			Loader.instance.LoadManualStart();
		}
	}

    public static bool IsPlayerAuthenticated() {
        return Social.localUser.authenticated;
    }

    public static string GetPlayerName() {
        if (IsPlayerAuthenticated()) {
            return Social.localUser.userName;
        }

        return "Player";
    }

    public static void LogOut() {
        // Cleared before signing out so the next launch does not sign in automatically.
        CanAutoAuth = false;
        gpgs.SignOut();
    }

    // used when opening the leaderboards/achievements UI, since playgames appears to kick the user upon exiting the UI
    // more at: https://github.com/playgameservices/play-games-plugin-for-unity/issues/508
    private static void SpawnAuthChecker() {
        // Only one checker at a time; a new UI open restarts the five-check countdown.
        if (authChecker) {
            authChecker.Kill();
        }

        authChecker = CreationHelper.SpawnScriptInstance<GameServicesAuthChecker>(PersistentAnchor.Get());
        authChecker.CheckAuthStatus();
    }

    public static void ShowLeaderboards() {
        if (!IsPlayerAuthenticated()) {
            // Reopens this UI after the sign-in completes; a failed sign-in discards it.
            afterSignInAction = ShowLeaderboards;
            AuthenticatePlayer();
            return;
        }

        Social.ShowLeaderboardUI();
        SpawnAuthChecker();
    }

    public static void ShowAchievements() {
        if (!IsPlayerAuthenticated()) {
            afterSignInAction = ShowAchievements;
            AuthenticatePlayer();
            return;
        }

        Social.ShowAchievementsUI();
        SpawnAuthChecker();
    }

    /// <summary>
    /// Does nothing when signed out; unreported unlocks are retried by TryReportSavedAchieves after
    /// the next sign-in.
    /// </summary>
    public static void ReportAchiev(string achievID) {
        if (IsPlayerAuthenticated()) {
            if (logEnabled) {}

            // Unlock/reveal/increment achievements
            // We take care of caching the standard pattern of Load().Add().Save() so there's
            // no need to do it on the client side â€“ this improves code readability.
            Social.ReportProgress(achievID, 100.0f, s => AchievReportFinished(achievID, s));
        }
    }

    public static void ReportAchiev(AchievID achievID) {
        // Throws KeyNotFoundException for an id absent from the map.
        ReportAchiev(achievIDMap[achievID]);
    }

    public static void ReportScore(LeaderboardID leadeboardID, long score, bool isTime = false) {
        ReportScore(leaderboardIDMap[leadeboardID], score, isTime);
    }

    public static void ReportScore(LeaderboardID leadeboardID, int score, bool isTime = false) {
        // ProcessScore currently returns the value unchanged.
        ReportScore(leadeboardID, ProcessScore(score), isTime);
    }

    public static void ReportScore(string leaderboardID, long score, bool isTime = false) {
        // Zero and negative scores are never stored or sent.
        if (score <= 0) {
            if (logEnabled) {}
            ScoreReportFailed("trying to report 0 or less score");
            return;
        }

        if (logEnabled) {}
        // Successful or not, we immediately save data locally:
        // we always assume reporting will go fine (handled later), and unsuccessful reports are handled during next game launch
        // this is done so events that take place right after won't be left unsaved
        SaveReportScoreData(leaderboardID, score, isTime);

        if (IsPlayerAuthenticated()) {
            Social.ReportScore(score, leaderboardID, s => ScoreReportFinished(leaderboardID, s));
        }
    }

    public static void TryReportTimeAndDistance(int time, int tier, string carId, RaceDistance distance, float totalDistance, bool overallBest) {
        // Tiers outside 1 to 5 or non-quarter races have no time leaderboard, so their time is
        // not reported.
        var leaderboardID = LeaderboardID.empty_id;

        if (distance == RaceDistance.Quarter) {
            if (tier == 1) { leaderboardID = LeaderboardID.Tier_1_BestTimeQuarterMile; }
            if (tier == 2) { leaderboardID = LeaderboardID.Tier_2_BestTimeQuarterMile; }
            if (tier == 3) { leaderboardID = LeaderboardID.Tier_3_BestTimeQuarterMile; }
            if (tier == 4) { leaderboardID = LeaderboardID.Tier_4_BestTimeQuarterMile; }
            if (tier == 5) { leaderboardID = LeaderboardID.Tier_5_BestTimeQuarterMile; }
        }

        if (leaderboardID != LeaderboardID.empty_id) { ReportScore(leaderboardID, time, true); }
        // Distance is stored in hundredths, e.g. 12.34 becomes 1234; Convert.ToInt32 rounds, and
        // very large distances overflow and throw.
        ReportScore(LeaderboardID.TotalDistance, Convert.ToInt32(totalDistance * 100), false);

        // Personal best is only reported for quarter-mile races flagged as an overall best.
        if (overallBest && distance == RaceDistance.Quarter) {
            ReportScore(LeaderboardID.PersonalBestTimeQuarterMile, time, true);
        }
    }

    public static void TryReportTotalCash(long totalCash) {
        ReportScore(LeaderboardID.TotalCashEarned, totalCash);
    }

    public static void TryReportPerfetShiftsAndPerfectStarts(int idealshifts, int idealStarts) {
        ReportScore(LeaderboardID.AllPerfectShifts, idealshifts);
        ReportScore(LeaderboardID.AllPerfectStarts, idealStarts);
    }

    public static void TryReportCollectedCars(int carsCount) {
        ReportScore(LeaderboardID.CollectedCars, carsCount);
    }

    /// <summary>
    /// Stores pending scores as "id|score|id|score|" in PlayerPrefs, one entry per leaderboard,
    /// keeping the better value.
    /// </summary>
    public static void SaveReportScoreData(string leaderboardId, long score, bool isTime = false) {
        // we sanitize and re-save the report score data string when:
        // making a new save or when sending a report (if it was successful)
        var savedReportScoreData = PlayerPrefs.GetString("SavedReportScoreData");
        var insertNew = true;
        if (!string.IsNullOrEmpty(savedReportScoreData)) {
            var scoreDataSplit = savedReportScoreData.Split('|');
            for (int i = 0; i < scoreDataSplit.Length; i++) {
                // Ids sit at even indexes, but this scan also matches odd ones; a score string
                // equal to an id would be treated as one.
                if (!string.IsNullOrEmpty(scoreDataSplit[i]) && scoreDataSplit[i].Equals(leaderboardId)) {
                    insertNew = false;
                    if (logEnabled) {}
                    if (!isTime) {
                        // Higher is better for ordinary scores: "lb|50|" plus 40 keeps 50, plus 60
                        // becomes "lb|60|".
                        if (Convert.ToInt64(scoreDataSplit[i + 1]) >= score) {
                            if (logEnabled) {}
                        } else {
                            scoreDataSplit[i + 1] = score.ToString();
                            if (logEnabled) {}
                        }
                    } else {
                        // Lower is better for times: stored 1200 and new 1100 becomes 1100.
                        if (Convert.ToInt64(scoreDataSplit[i + 1]) <= score) {
                            if (logEnabled) {}
                        } else {
                            scoreDataSplit[i + 1] = score.ToString();
                            if (logEnabled) {}
                        }
                    }
                    break;
                }
            }

            // building the string again
            savedReportScoreData = string.Empty;
            // Rejoining drops the empty trailing element that Split produces after the last '|'.
            for (int i = 0; i < scoreDataSplit.Length; i++) {
                if (!string.IsNullOrEmpty(scoreDataSplit[i])) {
                    savedReportScoreData += scoreDataSplit[i] + "|";
                }
            }
        }

        if (insertNew) {
            savedReportScoreData += leaderboardId + "|" + score + "|";
        }

        // Not followed by PlayerPrefs.Save here, so the value is only flushed when Unity saves
        // prefs.
        PlayerPrefs.SetString("SavedReportScoreData", savedReportScoreData);
        if (logEnabled) {}
    }

    // this is to be called after a special condition is met:
    // - it's been sucessfully reported
    public static void UpdateReportScoreData(LeaderboardID leaderboardId) {
        UpdateReportScoreData(leaderboardIDMap[leaderboardId]);
    }
    /// <summary>
    /// Removes a leaderboard's pending entry after a successful report by blanking the id and its
    /// score, then rejoining.
    /// </summary>
    public static void UpdateReportScoreData(string leaderboardId) {
        var savedReportScoreData = PlayerPrefs.GetString("SavedReportScoreData");
        if (!string.IsNullOrEmpty(savedReportScoreData)) {
            var scoreDataSplit = savedReportScoreData.Split('|');
            for (int i = 0; i < scoreDataSplit.Length; i++) {
                if (!string.IsNullOrEmpty(scoreDataSplit[i]) && scoreDataSplit[i].Equals(leaderboardId)) {
                    // Assumes every id is followed by a score; a malformed tail with no score
                    // after an id throws IndexOutOfRange.
                    scoreDataSplit[i] = scoreDataSplit[i + 1] = string.Empty;
                }
            }
            // building the string again
            savedReportScoreData = string.Empty;
            for (int i = 0; i < scoreDataSplit.Length; i++) {
                if (!string.IsNullOrEmpty(scoreDataSplit[i])) {
                    savedReportScoreData += scoreDataSplit[i] + "|";
                }
            }
            PlayerPrefs.SetString("SavedReportScoreData", savedReportScoreData);
            if (logEnabled) {}
        }
    }

    private static long ProcessScore(int preScore) {
        // if we want to add score processing to the leaderboards, this is where we do it
        return preScore;
    }

    private static void ScoreReportFinished(string leaderboardId, bool success) {
        if (success) {
            ScoreReportSuccess(leaderboardId);
        } else {
            ScoreReportFailed(leaderboardId);
        }
    }
    private static void ScoreReportSuccess(string message) {
        if (logEnabled) {}
        // The argument is the leaderboard id passed by ScoreReportFinished.
        UpdateReportScoreData(message);
    }

    private static void ScoreReportFailed(string reason) {
        if (logEnabled) {}
    }

    private static void AchievReportFinished(string achievementId, bool success) {
        if (success) {
            AchievReportSuccess(achievementId);
        } else {
            AchievReportFailed(achievementId);
        }
    }
    private static void AchievReportSuccess(string message) {
        if (logEnabled) {}

        // Maps each local achievement id to its service id to find the one just reported;
        // GetAchieveBundleId throws for ids missing from the map.
        foreach (var pair in AchievementManager.Instance.achievements) {
            if (message == GetAchieveBundleId(pair.Value.id)) {
                pair.Value.reportedToServices = true;
            }
        }
    }

    private static void AchievReportFailed(string reason) {
        if (logEnabled) {}
    }

    private static void PlayerAuthFinished(bool success, string message, bool wasSilentAttempt) {
        if (success) {
            PlayerAuthSuccess();
        } else {
            PlayerAuthFailure(message);
            // Only interactive failures are sent to analytics, not silent ones.
            if (!wasSilentAttempt) Analytics.ReportFirebaseEvent("log_gps");
        }
    }

    private static void PlayerAuthSuccess() {
        if (logEnabled) {}


		// Only the first successful sign-in of a run loads the cloud snapshot, and only before
		// startup has been resolved another way.
		if ( !firstSnapshotProcessed && useGoogleDrive ) {
			LoadSnapshot();
		}


        // successfully authenticated
        TryReportSavedAchieves();
        // Saves achievements after the report calls begin; asynchronous results may arrive later,
        // so reportedToServices may not be set yet.
        AchievementManager.Instance.Save();
        TryReportSavedScores();

        // Cleared before invoking the pending action so it can call AuthenticatePlayer or open a
        // UI without being blocked.
        isAuthenticating = false;
        afterSignInAction?.Invoke();
        afterSignInAction  = null;
        CanAutoAuth = true;
        PlayerAuthdEvent?.Invoke();
    }

    private static void PlayerAuthFailure(string reason) {
        if (logEnabled) {}
        // Disables auto sign-in on failure; the next launch will not try until a manual sign-in
        // succeeds.
        CanAutoAuth = false;

        isAuthenticating = false;
        // Startup retry happens at most once and is interactive (silent defaults to false);
        // failure handling resumes only after it.
        if (retryAuthOnFail) {
            retryAuthOnFail = false;
            AuthenticatePlayer();
            return;
        }

        // the autologin might fail if the account picker is showing
        // main still attempting to authenticate is to make the account picker pop up the next time the user taps on a button which require PGS

        afterSignInAction = null; // so it doesn't get stuck if the user opens up the leaderboards
        // Released here only when no retry is pending, so the Loader is not started twice.
        FirstSnapshotProcessed("Auth failure");
        PlayerAuthFailedEvent?.Invoke();
    }

    private static void ListenForEvents() {
    }

    //~ -------------Google Drive----------------
    private static void LoadSnapshot() {
        // isLoadingSnapshot prevents parallel loads; every failure path resets it.
        if (useGoogleDrive) {
            if (!isLoadingSnapshot && IsPlayerAuthenticated()) {
                isLoadingSnapshot = true;

                // fetch the list of saved games first, the main snapshot is opened afterwards
                gpgs.SavedGame.FetchAllSavedGames(DataSource.ReadNetworkOnly, (s, l) => SnapshotFetchFinished(s, l));
            }
        }
    }

    private static void SnapshotFetchFinished(SavedGameRequestStatus savedGameRequestStatus, List<ISavedGameMetadata> savedGameMetadatas) {
        if (savedGameRequestStatus == SavedGameRequestStatus.Success) {

            // search for MaIn snapshot
            var mainSave = savedGameMetadatas.Find(sm => sm.Filename == MainSaveName);

            if (mainSave != null) {
                gpgs.SavedGame.OpenWithManualConflictResolution(MainSaveName, DataSource.ReadNetworkOnly,
                    false, SnapshotLoadedWithConflict, SnapshotOpenedForLoading);
            } else {
                LoadSnapshotFailed("Error opening: Snapshot Main doesnt exist");
            }
        } else {
            LoadSnapshotFailed("Error fetching: " + savedGameRequestStatus.ToString());
        }
    }

    private static void SnapshotLoadedWithConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData) {
        // takes the most recently modified one
        var meta = original.LastModifiedTimestamp < unmerged.LastModifiedTimestamp ? unmerged : original;
        resolver.ChooseMetadata(meta);
    }

    private static void SnapshotOpenedForLoading(SavedGameRequestStatus savedGameRequestStatus, ISavedGameMetadata savedGameMetadata) {
        if (savedGameRequestStatus == SavedGameRequestStatus.Success) {
            gpgs.SavedGame.ReadBinaryData(savedGameMetadata, LoadSnapshotSuccess);
        } else {
            LoadSnapshotFailed("Non-success status in SnapshotOpenedForLoading [" + savedGameRequestStatus + "]");
        }
    }

    private static void LoadSnapshotSuccess(SavedGameRequestStatus savedGameRequestStatus, byte[] bytes) {
        if (useGoogleDrive) {
            if (savedGameRequestStatus != SavedGameRequestStatus.Success) {
                LoadSnapshotFailed("Non-success status in LoadSnapshotSuccess [" + savedGameRequestStatus + "]");
                return;
            }

            // Load the data from the bytearray and store it in a string.
            var data = System.Text.Encoding.UTF8.GetString(bytes);

			// Later loads read the data but apply nothing; only the first one replaces local
			// progress.
			if(!firstSnapshotProcessed) {

                if (string.IsNullOrEmpty(data)) {
                    FirstSnapshotProcessed("Load success but no data");
                    return;
                }

                // Expects a flat JSON object of string values; a missing "totalraces" key throws
                // KeyNotFoundException, leaving isLoadingSnapshot set and startup unreleased.
                var jsonData = JsonMapper.ToObject<Dictionary<string, string>>(data);

                snapProgress = jsonData["totalraces"];

				// keep the snapshot for SaveManager
				DistributedPrefs.loadedAndSnapshot = data;

                // Reload and popup clearing happen before the loader is released, so the game
                // starts from the cloud data.
                Global.ForceReload(true);
                PopupManager.ClearAll();
                FirstSnapshotProcessed("Load success");
            }
            // Not reset when useGoogleDrive is off, so no further load starts in that case.
            isLoadingSnapshot = false;
        }
    }

    public static void SaveSnapshot(string key, byte[] data) {
        if (useGoogleDrive) {
            if (IsPlayerAuthenticated()) {
                // cases where we do NOT save the snapshot to the cloud
                if (!IsInLoader() || SaveManager.isForcedDelayedSave) {
                    // Nothing is uploaded until the tutorial is finished; the forced flag stays
                    // set until then.
                    if (TutorialManager.Instance.IsDone()) {
                        // Stores the upload time in epoch seconds, as DistributedPrefs reads it;
                        // written even if the upload later fails.
                        PlayerPrefs.SetString("GPSSNAP_DATE", Prime31.DateTimeExtensions.toEpochTime(DateTime.Now).ToString());
                        PlayerPrefs.Save();
                        gpgs.SavedGame.OpenWithAutomaticConflictResolution(
                            MainSaveName,
                            DataSource.ReadCacheOrNetwork,
                            ConflictResolutionStrategy.UseLongestPlaytime,
                            (st, meta) => SnapshotOpenedForSaving(st, meta, data));
                        // Cleared as soon as the save is requested, not after it succeeds.
                        SaveManager.isForcedDelayedSave = false;
                    }
                }
            }
        }
    }

    private static void SnapshotOpenedForSaving(SavedGameRequestStatus savedGameRequestStatus, ISavedGameMetadata savedGameMetadata, byte[] data) {
        if (savedGameRequestStatus == SavedGameRequestStatus.Success) {
            // An empty metadata update is sent, so only the data blob changes.
            gpgs.SavedGame.CommitUpdate(savedGameMetadata, default(SavedGameMetadataUpdate), data, SnapshotSaveFinished);
        } else {
            SaveSnapshotFailed("Non-success status in SnapshotOpenedForSaving [" + savedGameRequestStatus + "]");
        }
    }

    private static void SnapshotSaveFinished(SavedGameRequestStatus savedGameRequestStatus, ISavedGameMetadata savedGameMetadata) {
        if (savedGameRequestStatus != SavedGameRequestStatus.Success) {
            SaveSnapshotFailed("Non-success status in SnapshotSaveFinished [" + savedGameRequestStatus + "]");
        }
    }

    private static void SaveSnapshotFailed(string error) {
        // also maybe a little redundant, for future applications
    }

    private static void LoadSnapshotFailed(string error) {
        if (useGoogleDrive) {
	        if (!firstSnapshotProcessed) {
	        	FirstSnapshotProcessed( "Load failed" );
	        }
            isLoadingSnapshot = false;
        }
    }



    public static void DeleteMainSnapshot() {
        gpgs.SavedGame.OpenWithAutomaticConflictResolution(
            MainSaveName,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            SnapshotOpenedForDeletion);
    }

    private static void SnapshotOpenedForDeletion(SavedGameRequestStatus savedGameRequestStatus, ISavedGameMetadata savedGameMetadata) {
        if (savedGameRequestStatus == SavedGameRequestStatus.Success) {
            // The delete result is not observed; failure to open simply skips deletion.
            gpgs.SavedGame.Delete(savedGameMetadata);
        }
    }

    //~ -------------Google Drive end---------

    public static string GetAchieveBundleId(string achieveId) {
        // Achievement ids are the numeric value of the AchievID enum as text, e.g. "3" maps to the
        // third entry; non-numeric text throws FormatException.
        var achievID = Convert.ToInt32(achieveId);
        var bundleID = achievIDMap[(AchievID)achievID];
        return bundleID;
    }

    public static void TryReportSavedScores() {
        var savedReportScoreData = PlayerPrefs.GetString("SavedReportScoreData");
        if (!string.IsNullOrEmpty(savedReportScoreData)) {
            var scoreDataSplit = savedReportScoreData.Split('|');
            // Steps in pairs because the stored string alternates id and score.
            for (int i = 0; i < scoreDataSplit.Length; i+=2) {
                if (!string.IsNullOrEmpty(scoreDataSplit[i])) {
                    if (logEnabled) {}
                    // Always resent as a non-time score, so stored times also go through the
                    // higher-is-better merge in SaveReportScoreData, though resending the same
                    // value leaves it unchanged.
                    ReportScore(scoreDataSplit[i], Convert.ToInt64(scoreDataSplit[i + 1]));
                }
            }
        } else if (logEnabled) {}
    }

    public static void TryReportSavedAchieves() {
        if (logEnabled) {}
        foreach (var pair in AchievementManager.Instance.achievements) {
            // Only unlocked achievements that have not been confirmed are resent.
            if ( pair.Value.unlocked && !pair.Value.reportedToServices) {
                pair.Value.TryReportToGameServices();
            }
        }
    }

    private static bool IsInLoader() {
        return SceneManager.GetActiveScene().name == "Loader";
    }
    public static void ResetPlayerData() {
    }

    private static string GetTag() {
        return "[GS] ";
    }
}

public class GameServicesAuthChecker : MonoBehaviour {
    /// <summary>
    /// Checks up to five more times, one second apart, after a UI is opened.
    /// </summary>
    private int timesToCheck = 5;

    public void CheckAuthStatus() {
        if (!GameServices.IsPlayerAuthenticated()) {
            // Losing sign-in while the UI is open turns off auto sign-in for later launches.
            GameServices.CanAutoAuth = false;
            Kill();
        } else if (timesToCheck > 0) {
            timesToCheck--;
            // Calls back into itself after a second, so the checker lives about five seconds
            // unless killed earlier.
            this.Invoke(CheckAuthStatus, 1f);
        } else {
            Kill();
        }
    }

    public void Kill() {
        Destroy(gameObject);
    }
}
