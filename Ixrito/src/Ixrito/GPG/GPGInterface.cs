/*
 * Static wrapper over Google Play Games sign-in, leaderboards and achievements. Login initializes
 * the platform the first time it is called, then either reports the existing sign-in or starts
 * authentication; in both cases the result reaches callers through OnAuthenticated. Score,
 * achievement and UI calls go through only while the local user is authenticated and are otherwise
 * dropped without notice. LogOut turns off ScoreReporter.AutoLogin even when no one is signed in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace Ixrito.GPG
{
    public class GPGInterface
    {
        #region PUBLIC

        /// <summary>
        /// LIMBO until Initialize has run; Login uses it so the platform is set up only once
        /// through that path.
        /// </summary>
        private enum STATE { LIMBO, INITIALIZED }
        private static STATE _state = STATE.LIMBO;

        private static string[] _achievements = new string[] {
                                                                "ACHIEVEMENT_ID_1",
                                                                "ACHIEVEMENT_ID_2",
                                                                "ACHIEVEMENT_ID_3",
                                                                "ACHIEVEMENT_ID_4"};
        
        /// <summary>
        /// Receives true at once when the user is already signed in, or the result of the
        /// authentication attempt otherwise.
        /// </summary>
        public static System.Action<bool> OnAuthenticated = null;
        
        /// <summary>
        /// Can be called directly; each call runs Init again.
        /// </summary>
        public static void Initialize()
        {
            Init();
            _state = STATE.INITIALIZED;
        }

        public static void Login()
        {
            if(_state == STATE.LIMBO)
            {
                Initialize();
            }
            if (IsAuthenticated())
            {
                Authenticated(true);
            }
            else
            {
                Authenticate();
            }
        }

        public static void LogOut()
        {
            // Cleared before the sign-in check, so auto login stays off even when the user was
            // never authenticated.
            ScoreReporter.AutoLogin = false;
            if (IsAuthenticated())
            {
                SignOut();
            }
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// Also used as the authentication callback, so both Login paths end here.
        /// </summary>
        private static void Authenticated(bool success)
        {
            if (OnAuthenticated != null)
            {
                OnAuthenticated(success);
            }
        }

        /// <summary>
        /// Drops the score when the user is not authenticated; the completion result is ignored.
        /// </summary>
        public static void ReportScore(string leaderBoardID, long score)
        {
            if (PlayGamesPlatform.Instance.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportScore(score, leaderBoardID, ScoreReported);
            }
        }

        /// <summary>
        /// Adds steps to an incremental achievement, only while authenticated.
        /// </summary>
        public static void IncrementAchievement(string achievementID, int steps)
        {
            if (PlayGamesPlatform.Instance.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.IncrementAchievement(achievementID, steps, AchievementReported);
            }
        }

        private static void ScoreReported(bool success)
        {
        }

        private static void AchievementReported(bool success)
        {
        }

        private static void Init()
        {
            // Select the Google Play Games platform as our social platform implementation
            PlayGamesClientConfiguration config = new
               PlayGamesClientConfiguration.Builder().Build();
            // The instance must be configured before Activate makes it the active social platform.
            PlayGamesPlatform.InitializeInstance(config);
            // Platform activation
            PlayGamesPlatform.Activate();
        }

        private static void Authenticate()
        {
            // Asynchronous; the outcome arrives through Authenticated.
            PlayGamesPlatform.Instance.localUser.Authenticate(Authenticated);
        }

        public static bool IsAuthenticated()
        {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }

        private static void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        public static void ShowAchievements()
        {
            if (IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ShowAchievementsUI();
            }
        }

        public static void ShowLeaderboards()
        {
            if (IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI();
            }
        }

        #endregion

    }
}
