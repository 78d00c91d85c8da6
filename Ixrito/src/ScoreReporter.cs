/*
 * Static wrapper over Ixrito.GPG.GPGInterface for login, achievements and leaderboards. Login
 * saves an auto-login preference in PlayerPrefs, subscribes to authentication results once, and
 * relays them through OnAuthenticated. IDs are looked up in per-platform tables indexed by
 * PLATFORM and by the enum value; the calls here always use the ANDROID row.
 */
using UnityEngine;
using System;

public class ScoreReporter : MonoBehaviour
{
	#region MEMBERS /////////////////////////////////////////////////////////////////////////////////
	public enum ACHIEVEMENTS
	{
		KILLS_100,
		KILLS_1000,
		KILLS_5000,
		KILLS_10000,
		TOTAL
	}

	public enum LEADERBOARDS
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3
	}

	private enum PLATFORM
	{
		ANDROID,
		IOS
	}

	private enum STATE
	{
		LIMBO,
		INITIALIZED
	}

	/* Platform, achievementID */
	private static	string[][]	_achievements	=
	new string[][] {
	new string[(int)ACHIEVEMENTS.TOTAL]{ "<ACHIEVEMENT_ID_KILLS_100>",	"<ACHIEVEMENT_ID_KILLS_1000>",	"<ACHIEVEMENT_ID_KILLS_5000>",	"<ACHIEVEMENT_ID_KILLS_10000>" },
	new string[(int)ACHIEVEMENTS.TOTAL]{ "ZOMBIES_100",			"ZOMBIES_1000",			"ZOMBIES_5000",			"ZOMBIES_10000" }
	};

	/// <summary>
	/// Step targets per achievement, in ACHIEVEMENTS order, matching the columns of the ID table.
	/// </summary>
	private static	int[]		_achievementMax =
		new int[] { 100, 1000, 5000, 10000 };

	/* Platform, leaderboardID */
	private static	string[][]	_leaderboards	=
	new string[][] {
	new string[3] { "<LEADERBOARD_ID_LEVEL_1>",	"<LEADERBOARD_ID_LEVEL_2>",	"<LEADERBOARD_ID_LEVEL_3>" },
	new string[3] { "LEVEL_1",				"LEVEL_2",				"LEVEL_3" }
	};

	/// <summary>
	/// Static, so the GPG subscription is made at most once per app run.
	/// </summary>
	private static	STATE		_state	= STATE.LIMBO;

	public	static	Action<bool>	OnAuthenticated	= null;
	#endregion

	#region METHODS ///////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Stored as 1 or 0; a missing key reads as 0, which means false.
	/// </summary>
	public static bool AutoLogin
    {
        get { return PlayerPrefs.GetInt("ZF_GPG_AUTO_LOGIN", 0) == 1; }
        set { PlayerPrefs.SetInt("ZF_GPG_AUTO_LOGIN", value ? 1 : 0); }
    }

    public static void Login()
    {
        AutoLogin = true;

		// Only the first Login subscribes the handler; later calls skip it, so OnAuthenticated is
		// not raised twice for one result.
		if (_state == STATE.LIMBO)
		{
			Ixrito.GPG.GPGInterface.OnAuthenticated += AuthenticationHandler;
			_state = STATE.INITIALIZED;
		}

        Ixrito.GPG.GPGInterface.Login();
    }

	public static bool IsAuthenticated()
	{
		return Ixrito.GPG.GPGInterface.IsAuthenticated();
	}

	public static void ShowAchievements()
	{
		Ixrito.GPG.GPGInterface.ShowAchievements();
	}

	public static void ShowLeaderboards()
	{
		Ixrito.GPG.GPGInterface.ShowLeaderboards();
	}

	/// <summary>
	/// The leaderboard value picks the column; LEVEL_2 uses index 1 of the ANDROID row.
	/// </summary>
	public static void ReportScore(LEADERBOARDS leaderBoard, long score)
	{
		Ixrito.GPG.GPGInterface.ReportScore(_leaderboards[(int)PLATFORM.ANDROID][(int)leaderBoard], score);
	}

	public static void IncrementAchievement(ACHIEVEMENTS achievement, int steps)
	{
		float change;
		int key = (int)achievement;
		int currentSteps, maxSteps;

		maxSteps	= _achievementMax[key];
		// The stored count is clamped to the target and written back; 1200 stored for KILLS_1000
		// becomes 1000.
		currentSteps = PlayerPrefs.GetInt("ZF_CHIEVO_STEPS_" + key, 0);

		if (currentSteps > maxSteps)
		{
			currentSteps = maxSteps;
		}

		PlayerPrefs.SetInt("ZF_CHIEVO_STEPS_" + key, currentSteps);

		// Percentage of the target, capped at 100; 250 of 1000 gives 25.
		change = (100.0f * currentSteps) / maxSteps;
		if (change > 100)
		{
			change = 100;
		}

		// Uses the caller's steps as given, together with the achievement ID from the ANDROID row.
		Ixrito.GPG.GPGInterface.IncrementAchievement(_achievements[(int)PLATFORM.ANDROID][(int)achievement], steps);
	}

	/// <summary>
	/// Forwards the GPG result to OnAuthenticated when it has subscribers.
	/// </summary>
	private static void AuthenticationHandler(bool success)
	{
		if (OnAuthenticated != null)
		{
			OnAuthenticated(success);
		}
	}
	#endregion
}
