// Stand-in for Google Play Games for Unity (GPGS 0.9.x): PlayGamesPlatform signs the player in, reports
// scores and achievements and holds the saved-game client. Sign-in answers from PlayGamesStandIn's setting
// after a round trip to the account service (half a second of real time); other answers come on a later
// frame through PlayGamesHelperObject, as the plugin's callbacks do.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get; set; } = "";
        }

        const float SignInSeconds = 0.5f;

        static PlayGamesClientConfiguration configuration;
        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly ISavedGameClient savedGameClient;

        PlayGamesPlatform()
        {
            savedGameClient = new SavedGameClient(() => user.authenticated);
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            PlayGamesPlatform.configuration = configuration;
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get
            {
                if (!configuration.IsEnableSavedGames)
                {
                    throw new InvalidOperationException("Saved games are not enabled: call EnableSavedGames() on the configuration.");
                }
                return savedGameClient;
            }
        }

        public void Authenticate(Action<bool, string> callback, bool silent)
        {
            string player = PlayGamesStandIn.PlayerName;
            Engine.Later(() =>
            {
                if (player != null && !user.authenticated)
                {
                    user.authenticated = true;
                    user.userName = player;
                }
                callback?.Invoke(user.authenticated, user.authenticated ? "" : "Authentication failed");
            }, SignInSeconds);
        }

        public void SignOut()
        {
            user.authenticated = false;
            user.userName = "";
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                PlayGamesStandIn.scores[board] = score;
            }
            Engine.Later(() => callback?.Invoke(ok));
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                PlayGamesStandIn.achievements.TryGetValue(achievementID, out double before);
                PlayGamesStandIn.achievements[achievementID] = Math.Max(before, progress);
            }
            Engine.Later(() => callback?.Invoke(ok));
        }

        /// <summary>
        /// Only counts the call in PlayGamesStandIn and draws nothing, whereas the plugin opens the
        /// native achievements screen; ShowLeaderboardUI below does the same with the leaderboard
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            PlayGamesStandIn.AchievementsUIShown++;
        }

        public void ShowLeaderboardUI()
        {
            PlayGamesStandIn.LeaderboardUIShown++;
        }
    }
}
