// Stand-in for the game services plug-in (GooglePlayGames): a sign-in service installed as the platform of Social.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>Its user signs in on request; the best reported score is kept per leaderboard id.</summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        sealed class PlayGamesUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// The name is fixed here, unlike the real service, which gives the signed-in player's
            /// name.
            /// </summary>
            public string userName { get { return "Player"; } }

            /// <summary>
            /// Signs in at once, with no sign-in screen, and always reports success; the real
            /// sign-in can fail and pass false.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated) Debug.Log("Game services stand-in: " + userName + " signed in");
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        readonly PlayGamesUser m_User = new PlayGamesUser();
        readonly SortedDictionary<string, long> m_Scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        /// <summary>Makes this service Social's platform, unless it already is.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (Social.Active is PlayGamesPlatform active) return active;
            PlayGamesPlatform platform = new PlayGamesPlatform();
            Social.Active = platform;
            Debug.Log("Game services stand-in: activated");
            return platform;
        }

        public ILocalUser localUser { get { return m_User; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_User.authenticated) { Debug.Log("Game services stand-in: score for " + board + " refused, not signed in"); callback?.Invoke(false); return; }
            if (!m_Scores.TryGetValue(board, out long best) || score > best) m_Scores[board] = score;
            Debug.Log("Game services stand-in: score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        /// <summary>
        /// Logs the kept best scores instead of opening the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (m_Scores.Count == 0) Debug.Log("Game services stand-in: leaderboards are empty");
            foreach (KeyValuePair<string, long> kv in m_Scores) Debug.Log("Leaderboard " + kv.Key + ": " + m_User.userName + " " + kv.Value);
        }
    }
}
