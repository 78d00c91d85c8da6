/*
 * Plays scripted sessions through HostTest.Play and checks the host's printed transcript: state
 * lines, each menu's button list and the bracketed screen texts. Most tests split the transcript
 * on one marker line. Piece i then holds what was printed from the i-th marker to the next, and
 * piece 0 holds what came before the first; the assertions read the pieces in play order. Some
 * tests also inspect engine objects or the saved data after the run. Others hand Play an action
 * that fires when the host reads one exact command line, to set a static or mark a purchase at
 * that moment.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Ixrito.Language;
using Ixrito.Persistence;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Ixrito.Tests
{
	public class MenuJobTests : HostTest
	{
		// The first run's language menu, then the main menu.
		private const string MAIN = "wait 12;click ENGLISH;wait 3;";
		// Once the countdown is over: the joystick held and turned so the car drives four times round
		// the track's spawn areas (about 35 s), with the power-up test buttons pressed each round.
		private const string ROUND = "click TEST_MACHINE_GUN;click TEST_RAPTORS;click TEST_BLADES;"
			+ "drag 300 -50;wait 2;drag 300 150;wait 2;drag 500 150;wait 2;drag 500 -50;wait 2;";
		/// <summary>
		/// The waits add up to 0.1 + 1.4 + 4 × (4 × 2) = 33.5 s.
		/// </summary>
		private const string DRIVE = "drag 400 50;wait 0.1;drag 500 50;wait 1.4;" + ROUND + ROUND + ROUND + ROUND + "release;";
		/// <summary>
		/// Captures the two numbers that follow the three headings, in order: group 1 is the score
		/// and group 2 the high score; the time is matched but not captured.
		/// </summary>
		private const string GAME_OVER_MENU = @"\[Score\] \[High score\] \[Time played\] \[(\d+)\] \[(\d+)\] \[\d\d:\d\d:\d\d\]";

		[Fact]
		public void TheLanguageMenuSwitchesEveryText()
		{
			string text = Play(MAIN + "click LANGUAGE;wait 1;show;click SPANISH;wait 1;show;click START_GAME;wait 1;show");
			// If the language menu line never appears, IndexOf gives -1 and Substring throws, so
			// the test fails here rather than on an assert.
			string after = text.Substring(text.IndexOf("menu LANGUAGE_MENU: ENGLISH SPANISH BACK"));

			Assert.Contains("[Language] [English] [Español] [Back]", after);
			Assert.Contains("state: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME", after);
			Assert.Contains("[Ixrito] [Jugar] [<] [>] [Idioma] [Logros] [Clasificaciones] [Cerrar sesión]", after);
			Assert.Contains("[Nivel 1] [Nivel 2] [Nivel 3] [Volver]", after);
			// The private _content field holds each text's TEXT_ID; reading it by reflection lets
			// the check rebuild the expected string as PreFix + translation + PostFix for the
			// language now in force.
			FieldInfo content = typeof(MultiLanguageText).GetField("_content", BindingFlags.Instance | BindingFlags.NonPublic);
			// Texts whose TextMesh is empty are skipped, and Assert.All passes on an empty
			// sequence, so this only checks texts that are showing something.
			Assert.All(Engine.Objects.Select(go => go.GetComponent<MultiLanguageText>()).Where(l => l != null && l.GetComponent<TextMesh>().text.Length > 0),
				l => Assert.Equal(l.PreFix + Texts.Get((TEXT_ID)content.GetValue(l)) + l.PostFix, l.GetComponent<TextMesh>().text));
		}

		[Fact]
		public void NextAndPreviousVehicleAndALockedOneHidesTheStartButtons()
		{
			string text = Play(MAIN + "click NEXT_VEHICLE;wait 0.5;show;click START_GAME;wait 0.5;click PREV_VEHICLE;wait 0.5;show;"
				+ "click PREV_VEHICLE;wait 0.5;show");
			// shown[1], shown[2] and shown[3] each run from one main-menu line to the next: Pickup
			// after NEXT_VEHICLE, Buggy after one PREV_VEHICLE, Tank after a second. The
			// START_GAME click made while Pickup is shown gets the "no such button" reply, which
			// lands in shown[1].
			string[] shown = text.Split("menu MAIN_MENU: ");

			Assert.StartsWith("PREV_VEHICLE NEXT_VEHICLE LANGUAGE", shown[1]);
			Assert.Contains("car: Pickup (locked) at", shown[1]);
			Assert.Contains("no such button on screen", shown[1]);
			Assert.StartsWith("START_GAME PREV_VEHICLE", shown[2]);
			Assert.Contains("car: Buggy at", shown[2]);
			Assert.StartsWith("PREV_VEHICLE NEXT_VEHICLE", shown[3]);
			Assert.Contains("car: Tank (locked) at", shown[3]);
		}

		[Fact]
		public void EachTrackOfTheLevelSelectStartsPlayAtItsStartWithItsZombies()
		{
			// Pause, main menu and START_GAME lead back to the level select between tracks; its
			// waits come to 4 + 0.5 + 3 + 0.5 = 8 s.
			const string BACK_TO_MAIN = "wait 4;click PAUSE;wait 0.5;click MAIN_MENU;wait 3;click START_GAME;wait 0.5;";
			string text = Play(MAIN + "click START_GAME;wait 0.5;show;click SELECT_TRACK_1;wait 1.5;show;" + BACK_TO_MAIN
				+ "click SELECT_TRACK_2;wait 1.5;show;" + BACK_TO_MAIN + "click SELECT_TRACK_3;wait 1.5;show;wait 10");
			// Three tracks give three in-game menu lines and so four pieces; games[0] holds the
			// level select shown before the first.
			string[] games = text.Split("menu IN_GAME_MENU: ");

			Assert.Contains("menu LEVEL_SELECT_MENU: SELECT_TRACK_1 SELECT_TRACK_2 SELECT_TRACK_3 BACK\n", games[0]);
			Assert.Contains("[Level 1] [Level 2] [Level 3] [Back]", games[0]);
			Assert.Equal(4, games.Length);
			for (int i = 1; i < games.Length; i++)
			{
				Assert.Contains("[3] [Time left] [Score] [High score] [00:30:00] [0] [0]", games[i]);
				// The start moves 1000 along x per track: i = 1 gives (0, 0, 0) and i = 3 gives
				// (2000, 0, 0).
				Assert.Contains("car: Buggy at (" + (i - 1) * 1000 + ", 0, 0)", games[i]);
			}
			// The zombies of the earlier tracks, sent to the third, wander its spawn areas.
			GameObject[] zombies = Engine.Objects.Where(go => go.GetComponent<Zombie>() != null && go.activeInHierarchy).ToArray();
			Assert.Equal(20, zombies.Length);
			// The bounds are 2000 ± 86 on x and 0 ± 86 on z, a box round the third track's start
			// checked above.
			Assert.All(zombies, go => Assert.InRange(go.transform.position.x, 1914f, 2086f));
			Assert.All(zombies, go => Assert.InRange(go.transform.position.z, -86f, 86f));
		}

		[Fact]
		public void ThePauseMenuResumesRetriesSwitchesLanguageAndLeavesThroughAnAd()
		{
			string text = Play(MAIN + "click START_GAME;wait 0.5;click SELECT_TRACK_1;wait 5;click PAUSE;wait 0.5;show;wait 3;click BACK;wait 1;show;"
				+ "key Escape;wait 0.5;click RETRY;wait 1.5;show;click PAUSE;wait 0.5;click LANGUAGE;wait 0.5;click SPANISH;wait 0.5;show;"
				+ "click MAIN_MENU;wait 3;show");
			// games[1] begins at the show after BACK resumed play and games[2] at the show after
			// RETRY; the first pause menu lies in games[0].
			string[] games = text.Split("menu IN_GAME_MENU: ");

			Assert.Contains("state: SHOWING_PAUSE_MENU\nmenu PAUSE_MENU: BACK RETRY MAIN_MENU LANGUAGE", games[0]);
			Assert.Contains("[Pause] [Resume] [Retry] [Main menu] [Language]", games[0]);
			// Two seconds played before the pause, one after it: the three paused seconds are not counted.
			Assert.Matches(@"\[00:2[78]:\d\d\] \[0\] \[0\]", games[1]);
			// Escape and RETRY come after the resumed game's show, so their state lines fall into
			// games[1], ahead of the next in-game menu line.
			Assert.Contains("state: SHOWING_PAUSE_MENU\nstate: MOVING_CAMERA_TO_GAME\nAnalytics: playing.game\nstate: SHOWING_GAME", games[1]);
			Assert.Contains("[3] [Time left] [Score] [High score] [00:30:00]", games[2]);
			Assert.Contains("state: SHOWING_LANGUAGE_MENU\nstate: SHOWING_PAUSE_MENU\nmenu PAUSE_MENU: BACK RETRY MAIN_MENU LANGUAGE", games[2]);
			Assert.Contains("[Pausa] [Reanudar] [Reintentar] [Menú principal] [Idioma]", games[2]);
			// Going to the main menu from the pause menu passes through an interstitial before the
			// camera moves.
			Assert.Contains("state: SHOWING_MAIN_MENU_AD\nAdmob: interstitial shown\nstate: MOVING_CAMERA_TO_MAIN_MENU\nstate: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME", games[2]);
		}

		[Fact]
		public void GameOverGoesThroughAnAdToItsMenuWhichRetriesAndLeaves()
		{
			string text = Play(MAIN + "click START_GAME;wait 0.5;click SELECT_TRACK_2;wait 4;" + DRIVE + "wait 40;show;"
				+ "click RETRY;wait 1.5;show;wait 50;show;click MAIN_MENU;wait 3;show");
			// menus[0] holds the first game, menus[1] runs from the first game-over menu to the
			// second, and menus[2] runs from the second to the end.
			string[] menus = text.Split("menu GAME_OVER_MENU: RETRY MAIN_MENU");
			Match first = Regex.Match(menus[1], GAME_OVER_MENU);
			Match second = Regex.Match(menus[2], GAME_OVER_MENU);
			int score = int.Parse(first.Groups[1].Value);

			Assert.Contains("state: SHOWING_GAME_OVER\nstate: SHOWING_GAME_OVER_AD\nAdmob: interstitial shown\nstate: SHOWING_GAME_OVER_MENU", menus[0]);
			Assert.True(score > 0);
			// On a fresh save the first score is also the high score.
			Assert.Equal(score, int.Parse(first.Groups[2].Value));
			// Index 1 is read because this game ran on SELECT_TRACK_2; the level test reads index
			// 0 after SELECT_TRACK_1.
			Assert.Equal(score, PersistenceManager<PersistentData>.Data.HighScore[1]);
			// The pattern accepts a played time from 00:30:00 to 01:59:59 in the printed format.
			Assert.Matches(@"\[Time played\] \[\d+\] \[\d+\] \[(00:[3-5]\d|01:\d\d):\d\d\]", menus[1]);
			Assert.Contains("state: MOVING_CAMERA_TO_GAME\nAnalytics: playing.game\nstate: SHOWING_GAME\nmenu IN_GAME_MENU:", menus[1]);
			// After RETRY the score is back to 0, while the high score keeps the first game's
			// value.
			Assert.Contains("[3] [Time left] [Score] [High score] [00:30:00] [0] [" + score + "]", menus[1]);
			// The second game over comes within eight minutes of the first ad: none is shown.
			Assert.Contains("state: SHOWING_GAME_OVER\nstate: SHOWING_GAME_OVER_AD\nstate: SHOWING_GAME_OVER_MENU", menus[1]);
			// The second high score is the larger of the two scores; for example, scores of 40 and
			// then 25 give 40.
			Assert.Equal(Math.Max(score, int.Parse(second.Groups[1].Value)), int.Parse(second.Groups[2].Value));
			Assert.Contains("state: MOVING_CAMERA_TO_MAIN_MENU\nstate: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME", menus[2]);
		}

		/// <summary>
		/// Main sets the endless mode on START_GAME and free roam on START_FREE_ROAM before any play,
		/// so the level mode (the static's default) is never in force when a game starts. The only
		/// way to play it is to set the static once Main has chosen, as the track is picked.
		/// </summary>
		[Fact]
		public void EnoughKillsCompleteALevelAndContinueStartsTheNext()
		{
			// The action runs inside ReadLine before the line is returned, so the mode changes
			// just before the host handles that click. The earlier SELECT_TRACK_1 game still ran
			// in the mode that START_GAME chose.
			string text = Play(MAIN + "click START_GAME;wait 0.5;click SELECT_TRACK_1;wait 4;" + DRIVE + "wait 40;click MAIN_MENU;wait 3;"
				+ "click START_GAME;wait 0.5;click SELECT_TRACK_3;wait 4;" + DRIVE + "show;click NEXT_LEVEL;wait 1;show",
				"click SELECT_TRACK_3", () => Game.GameMode = Game.GAME_MODE.HIGHSCORE_LEVELS);
			// Index 0 holds the score from the SELECT_TRACK_1 game, played before the mode was
			// switched.
			int score = PersistenceManager<PersistentData>.Data.HighScore[0];
			string complete = text.Substring(text.IndexOf("state: SHOWING_LEVEL_COMPLETE"));

			Assert.True(score > 0);
			Assert.Contains("menu LEVEL_COMPLETE: NEXT_LEVEL\n", complete);
			// Only level 1 holds a high score; levels 2 and 3 show 0.
			Assert.Contains("[High score] [Level 1] [" + score + "] [Level 2] [0] [Level 3] [0] [Continue]", complete);
			// Since "." does not cross newlines, the texts line must come straight after the
			// in-game menu line; after Continue it shows level 2 and 0/15.
			Assert.Matches(@"state: SHOWING_GAME\nmenu IN_GAME_MENU: PAUSE.*\ntexts: .*\[Time left\] \[Score\] \[High score\] \[Level\] \[00:30:00\] \[\d+\] \[0\] \[2\] \[0/15\]", complete);
		}

		[Fact]
		public void FreeRoamIsOfferedOnlyOnceAdsAreRemovedHasNoTimeLimitAndKeepsItsHighScore()
		{
			string unpaid = Play(MAIN + "show;click REMOVE_ADS;wait 1;show");
			// There is no language click here, because the unpaid run already chose English with
			// the same save folder. The action marks the product paid when the host reads that
			// click, before handling it, so this purchase goes through where the unpaid one did
			// not.
			string paid = Play("wait 12;click REMOVE_ADS;wait 1;show;click START_FREE_ROAM;wait 0.5;click SELECT_TRACK_2;wait 4;" + DRIVE
				+ "wait 10;show;click PAUSE;wait 0.5;click RETRY;wait 1.5;show", "click REMOVE_ADS", () => StandardPurchasingModule.MarkPaid("adRemover"));
			// scores[0] is the show taken while free roam is running, and scores[1] is the show
			// after RETRY.
			MatchCollection scores = Regex.Matches(paid, @"\[Score\] \[High score\] \[(\d+)\] \[(\d+)\]");

			Assert.Contains("state: BUYING_AD_REMOVER\nstate: SHOWING_MAIN_MENU", unpaid);
			Assert.DoesNotContain("START_FREE_ROAM", unpaid);
			Assert.Contains("state: BUYING_AD_REMOVER\nstate: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME START_FREE_ROAM PREV_VEHICLE", paid);
			Assert.True(PersistenceManager<PersistentData>.Data.AdsRemoved);
			// Neither a game over nor a time-left text appears, although the run outlasted DRIVE
			// plus 10 s.
			Assert.DoesNotContain("GAME_OVER", paid);
			Assert.DoesNotContain("[Time left]", paid);
			Assert.True(int.Parse(scores[0].Groups[1].Value) > 0);
			// After RETRY the score restarts at 0, and the high score is at least the earlier
			// score.
			Assert.Equal("0", scores[1].Groups[1].Value);
			Assert.True(int.Parse(scores[1].Groups[2].Value) >= int.Parse(scores[0].Groups[1].Value));
		}

		[Fact]
		public void BackOrEscapeOnTheMainMenuAsksToConfirmAndYesQuits()
		{
			// The first BACK opens the exit prompt. The second hits the prompt's BACK button,
			// shown as No, and returns to the main menu. Escape then opens the prompt again before
			// YES.
			string text = Play(MAIN + "click BACK;wait 0.5;show;click BACK;wait 0.5;key Escape;wait 0.5;show;click YES;wait 1;show");

			Assert.Contains("state: SHOWING_EXIT_CONFIRM\nmenu EXIT_CONFIRM: YES BACK\n", text);
			Assert.Contains("[Quit the game?] [Yes] [No]", text);
			Assert.Contains("state: SHOWING_MAIN_MENU\nstate: SHOWING_EXIT_CONFIRM\nmenu EXIT_CONFIRM: YES BACK", text);
			// EndsWith proves that nothing is printed after the quit.
			Assert.EndsWith("state: QUITTING\nApplication.Quit()\nstate: LIMBO_OUT\n", text);
		}

		[Fact]
		public void HighScoresVehicleBlocksAndLanguageAreThereOnTheNextRun()
		{
			// Each COINS round clicks TEST_COINS and leaves with BACK; the fourth click, made just
			// before DRIVE, has no BACK.
			const string COINS = "click TEST_COINS;wait 0.5;click BACK;wait 0.5;";
			string first = Play("wait 12;click SPANISH;wait 3;click START_GAME;wait 0.5;click SELECT_TRACK_1;wait 4;" + COINS + COINS + COINS
				+ "click TEST_COINS;wait 0.5;" + DRIVE + "wait 40;show;click MAIN_MENU;wait 3;click NEXT_VEHICLE;wait 0.5;click START_GAME;wait 0.5");
			// The Spanish headings confirm that the first run played in Spanish; group 1 is the
			// score.
			int score = int.Parse(Regex.Match(first, @"\[Puntos\] \[Récord\] \[Tiempo jugado\] \[(\d+)\]").Groups[1].Value);
			// Fifty left once every vehicle is unlocked, and the coins picked up on the track.
			string blocks = Regex.Match(first, @"blocks: (\d+)\n", RegexOptions.RightToLeft).Groups[1].Value;
			// A new process holds no language in memory.
			typeof(Texts).GetField("_currentLanguage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, LANGUAGE.NONE);
			// This run uses the same save folder and has no language click, so the Spanish text it
			// shows must come from the saved data.
			string second = Play("wait 12;show;click START_GAME;wait 0.5;click SELECT_TRACK_1;wait 1.5;show");

			Assert.True(score > 0);
			Assert.DoesNotContain("LANGUAGE_MENU", second);
			Assert.Contains("[Jugar]", second);
			Assert.True(int.Parse(blocks) >= 50);
			// The block count and the Pickup chosen with NEXT_VEHICLE both carry over into the
			// second run.
			Assert.Contains("blocks: " + blocks + "\ncar: Pickup at", second);
			Assert.Contains("[Tiempo restante] [Puntos] [Récord] [00:30:00] [0] [" + score + "]", second);
		}

		[Fact]
		public void ThePrivacyLinkOpensAndTheSoundTurnsOffAndOn()
		{
			// Starting at -1 makes the check below fail if the action never fires.
			float off = -1f;
			// The action reads the volume when the host reads the privacy click, after the first
			// sound toggle has been handled.
			string text = Play(MAIN + "click SOUND_TOGGLE;wait 0.5;click PRIVACY_POLICIES;wait 0.5;click SOUND_TOGGLE;wait 0.5",
				"click PRIVACY_POLICIES", () => off = AudioListener.volume);

			Assert.Contains("Application.OpenURL: http://www.studio-games.example/privacy/privacy.html", text);
			Assert.Equal(0f, off);
			// The second toggle brings the volume back to 1.
			Assert.Equal(1f, AudioListener.volume);
		}
	}
}
