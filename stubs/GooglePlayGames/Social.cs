// Stand-in for the Unity engine's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the active
// social platform, which GooglePlayGames replaces on Activate. Until then it is the engine's local platform,
// whose user is never signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            // Always falls back to Local in this stub, whereas Unity picks the platform's own
            // social platform, such as Game Center on iOS, and uses Local only where there is
            // none.
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform
    {
        class User : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public string userName { get { return ""; } }
        }

        readonly User user = new User();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Report score: you need to authenticate");
            callback?.Invoke(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Report progress: you need to authenticate");
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI() { }

        public void ShowLeaderboardUI() { }
    }
}
