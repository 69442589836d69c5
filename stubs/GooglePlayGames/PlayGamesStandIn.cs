// Control surface of the Google Play Games stand-in for the host and the tests: who signs in, and what
// the game reported. Environment: PLAY_GAMES_REFUSE=1 refuses sign-in; PLAY_GAMES_PLAYER names the player.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GooglePlayGames
{
    public static class PlayGamesStandIn
    {
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        /// <summary>The name that sign-in answers with; null when sign-in is refused.</summary>
        public static string PlayerName { get; private set; } = Environment.GetEnvironmentVariable("PLAY_GAMES_REFUSE") == "1" ? null
            : Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER") is string name && name != "" ? name : "Player";

        /// <summary>The last score sent to each leaderboard id.</summary>
        public static IReadOnlyDictionary<string, long> Scores
        {
            get { return scores; }
        }

        /// <summary>The highest progress reported for each achievement id (100 = unlocked).</summary>
        public static IReadOnlyDictionary<string, double> Achievements
        {
            get { return achievements; }
        }

        public static int LeaderboardUIShown { get; internal set; }

        public static int AchievementsUIShown { get; internal set; }

        internal static string SavedGamesFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayGamesSavedGames"); }
        }

        public static string SavedGamePath(string filename)
        {
            return Path.Combine(SavedGamesFolder, filename);
        }

        internal static string ConflictPath(string filename)
        {
            return Path.Combine(SavedGamesFolder, "conflicts", filename);
        }

        /// <summary>
        /// Another device commits data to a saved game at committedAt. A commit made offline reaches the server
        /// later, on top of an older version: if the server holds a version, the commit is kept beside it as a
        /// conflict that the next open reports. Otherwise the commit replaces the server's version.
        /// </summary>
        public static void CommitFromOtherDevice(string filename, byte[] data, DateTime committedAt, bool madeOffline = false)
        {
            string path = madeOffline && File.Exists(SavedGamePath(filename)) ? ConflictPath(filename) : SavedGamePath(filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            File.SetLastWriteTime(path, committedAt);
        }

        /// <summary>True while a conflicting version of the saved game waits to be resolved.</summary>
        public static bool HasConflict(string filename)
        {
            return File.Exists(ConflictPath(filename));
        }

        public static void SignInAs(string name)
        {
            PlayerName = name ?? throw new ArgumentNullException(nameof(name));
        }

        public static void RefuseSignIn()
        {
            PlayerName = null;
        }
    }
}
