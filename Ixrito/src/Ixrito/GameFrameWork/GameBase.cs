/*
 * Abstract base for a game mode, sharing the score and end-of-game reporting. SessionScore is
 * static, so every GameBase instance reads and writes the same value. ReStartGame resets shared
 * state before calling the subclass hook. CheckAndReportHighScore keeps a per-track best in
 * persistent data and always reports the best, not the session score.
 */
using UnityEngine;
using Ixrito.Core;
using Ixrito.Persistence;

namespace Ixrito.GameFrameWork
{
    public abstract class GameBase : MonoBehaviour
    {
        public static int SessionScore = 0;
        public bool GameOver = false;

        public abstract bool IsInitialized();

        public void ReStartGame()
        {
            SessionScore = 0;
            GameOver = false;
            RestartGameCallback();
        }

        protected abstract void RestartGameCallback();

        /// <summary>
        /// Example: stored best 120, session 150 gives a save and a report of 150; session 90
        /// leaves storage alone and reports 120.
        /// </summary>
        public void CheckAndReportHighScore(int trackIndex)
        {
            int highScore = PersistenceManager<PersistentData>.Data.HighScore[trackIndex];
            if (SessionScore > highScore)
            {
                highScore = SessionScore;
                PersistenceManager<PersistentData>.Data.HighScore[trackIndex] = highScore;
                PersistenceManager<PersistentData>.Save(true);
            }
            // The track index is cast to the leaderboard enum, so track order must match that
            // enum's order.
            ScoreReporter.ReportScore((ScoreReporter.LEADERBOARDS)trackIndex, highScore);
        }

        public abstract void Go();
        public abstract void StopGame();

        public void ReportAchievements()
        {
            // Adds the whole session score as steps to each achievement, from 0 up to TOTAL.
            for (int i = 0; i < (int)ScoreReporter.ACHIEVEMENTS.TOTAL; i++)
            {
                ScoreReporter.IncrementAchievement((ScoreReporter.ACHIEVEMENTS)i, SessionScore);
            }
        }

    }
}
