// Stands in for the Unity engine: Social and UnityEngine.SocialPlatforms with the default local platform.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The default platform: the local player signs in at once; scores and progress stay in memory.</summary>
    public class Local : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }
        }

        readonly LocalUser user = new LocalUser();

        /// <summary>Board to last reported score.</summary>
        public Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>Achievement id to progress.</summary>
        public Dictionary<string, double> achievements = new Dictionary<string, double>();

        public virtual ILocalUser localUser { get { return user; } }

        public virtual void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Any achievement id is stored and answered true, even before Authenticate. Unity's own
        /// Local platform refuses calls from a user who has not authenticated, and answers false
        /// for an id it has no achievement description for.
        /// </summary>
        public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            if (callback != null) callback(true);
        }

        public virtual void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
        }

        public virtual void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>The platform behind every call; the local one unless another is activated.</summary>
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
