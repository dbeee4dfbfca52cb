// Stand-in for the game engine's API (UnityEngine, UnityEngine.SocialPlatforms): the social platform, by default the engine's local one.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only Authenticate is declared here; Unity's ILocalUser also has members such as
    /// authenticated and friends.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's ISocialPlatform also declares members such as LoadScores and ShowAchievementsUI,
    /// which do not exist here.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>The engine's local platform: a local user that signs in; the highest reported score is kept per board.</summary>
    public class Local : ISocialPlatform
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get { return "Local User"; } }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        readonly LocalUser m_User = new LocalUser();
        readonly SortedDictionary<string, long> m_Scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        public ILocalUser localUser { get { return m_User; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_User.authenticated) { Debug.LogWarning("ReportScore: the local user is not authenticated"); callback?.Invoke(false); return; }
            if (!m_Scores.TryGetValue(board, out long best) || score > best) m_Scores[board] = score;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI()
        {
            if (m_Scores.Count == 0) Debug.Log("Leaderboards: no scores");
            foreach (var kv in m_Scores) Debug.Log("Leaderboard " + kv.Key + ": " + m_User.userName + " " + kv.Value);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_Active;

        public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        /// <summary>Back to a fresh local platform (engine-only, for EngineLoop.Reset).</summary>
        public static void ResetToLocal() { s_Active = null; }
    }
}
