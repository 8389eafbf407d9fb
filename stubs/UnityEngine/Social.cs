// Stand-in for Unity's social API: the UnityEngine.Social class and UnityEngine.SocialPlatforms (+
// .GameCenter), only the members the scripts call. Social.Active starts as the Local platform; a
// platform (Local, or GooglePlayGames.PlayGamesPlatform once activated) authenticates a stand-in user a
// frame after Authenticate, accepts and records scores and achievement progress of the signed-in user
// (callbacks a frame later) and records each UI it opens.
using System;
using System.Collections.Generic;
using StandIns;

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

    /// <summary>The default platform; it also keeps the records that the tests read.</summary>
    public class Local : ISocialPlatform
    {
        class User : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                NextFrame.Run(() =>
                {
                    authenticated = true;
                    callback?.Invoke(true);
                });
            }
        }

        readonly User user = new User();
        /// <summary>Scores accepted, in order: (leaderboard id, score).</summary>
        public readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        /// <summary>Highest progress accepted for each achievement id.</summary>
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        /// <summary>Each UI opened, in order: "Achievements", "Leaderboard" or "Leaderboard:id", "SavedGames".</summary>
        public readonly List<string> OpenedUIs = new List<string>();

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Scores.Add(new KeyValuePair<string, long>(board, score));
            NextFrame.Run(() => callback?.Invoke(ok));
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out double old) ? old : 0);
            NextFrame.Run(() => callback?.Invoke(ok));
        }

        public void ShowAchievementsUI() => OpenedUIs.Add("Achievements");
        public void ShowLeaderboardUI() => OpenedUIs.Add("Leaderboard");
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local { }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
