// Stand-in for Google Play Games' PlayGamesPlatform (GooglePlayGames): a local player signs in; best scores per leaderboard and achievement steps are kept and printed.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private static PlayGamesPlatform _instance;
        private static Dictionary<string, long> _scores = new Dictionary<string, long>();
        private static Dictionary<string, int> _steps = new Dictionary<string, int>();

        private PlayGamesLocalUser _localUser = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        public ILocalUser localUser { get { return _localUser; } }
        #endregion

        #region METHODS //////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// The configuration is ignored here; the real call applies it to the platform instance.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (_instance == null)
            {
                _instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            // Only returns the shared instance; the real Activate also makes it the active social
            // platform.
            return Instance;
        }

        /// <summary>
        /// TEST ONLY: signs out and forgets every score and achievement step.
        /// </summary>
        public static void Reset()
        {
            _instance = null;
            _scores.Clear();
            _steps.Clear();
        }

        /// <summary>
        /// Keeps the best score of the leaderboard; fails without a signed-in player.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Scores are kept in a static in-memory table and never sent to a server, unlike the
            // real platform.
            bool ok = _localUser.authenticated;
            if (ok)
            {
                long best;
                if (!_scores.TryGetValue(board, out best) || score > best)
                {
                    _scores[board] = score;
                }
                Console.WriteLine("Play Games: score " + score + " reported to " + board);
            }
            callback(ok);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            bool ok = _localUser.authenticated;
            if (ok)
            {
                int current;
                _steps.TryGetValue(achievementId, out current);
                _steps[achievementId] = current + steps;
                Console.WriteLine("Play Games: achievement " + achievementId + " at " + _steps[achievementId] + " steps");
            }
            callback(ok);
        }

        /// <summary>
        /// Prints the stored steps instead of opening the native achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Console.WriteLine("Play Games achievements (" + _steps.Count + "):");
            foreach (KeyValuePair<string, int> pair in _steps)
            {
                Console.WriteLine("  " + pair.Key + ": " + pair.Value + " steps");
            }
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Play Games leaderboards (" + _scores.Count + "):");
            foreach (KeyValuePair<string, long> pair in _scores)
            {
                Console.WriteLine("  " + pair.Key + ": " + pair.Value);
            }
        }

        public void SignOut()
        {
            _localUser.SignOut();
        }
        #endregion
    }

    /// <summary>
    /// The device's player: signs in when the network is reachable.
    /// </summary>
    internal class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; }

        /// <summary>
        /// Signs in with no sign-in screen whenever the network is reachable, taking the machine's
        /// user name, while the real platform asks the player to sign in.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
            {
                authenticated = true;
                userName = Environment.UserName;
                Console.WriteLine("Play Games: signed in as " + userName);
            }
            callback(authenticated);
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = null;
            Console.WriteLine("Play Games: signed out");
        }
    }
}
