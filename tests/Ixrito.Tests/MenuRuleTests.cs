/*
 * Tests menu rules: how the HUD and game-over screen format a time, how a menu hides when told to
 * during its show, where Back leads, and how a fresh install with only one language behaves. The
 * first two tests build components directly and set private fields through Scene.Set. The last two
 * run the host with command scripts and check the state and menu lines it prints.
 */
using System.Linq;
using System.Reflection;
using GameHost;
using Ixrito.Language;
using Ixrito.Persistence;
using Ixrito.UI.Menu;
using UnityEngine;
using Xunit;

namespace Ixrito.Tests
{
	public class MenuRuleTests : HostTest
	{
		[Fact]
		public void TimeLeftAndTimePlayedReadAsMinutesSecondsAndHundredths()
		{
			InGameMenu hud = new GameObject("InGameMenu").AddComponent<InGameMenu>();
			GameOverMenu gameOver = new GameObject("GameOverMenu").AddComponent<GameOverMenu>();
			TrackManager tracks = new GameObject("TrackManager").AddComponent<TrackManager>();
			TextMesh health = new GameObject("Health").AddComponent<TextMesh>();
			TextMesh played = new GameObject("TimePlayed").AddComponent<TextMesh>();

			// SetHealth writes into the private _health text array: 125.37 s reads 02:05:37, and
			// 59.999 s truncates to 99 hundredths instead of rounding up to a minute. A negative
			// time clamps to 00:00:00.
			Scene.Set(hud, "_health", new[] { health });
			hud.SetHealth(125.37f);
			Assert.Equal("02:05:37", health.text);
			hud.SetHealth(59.999f);
			Assert.Equal("00:59:99", health.text);
			hud.SetHealth(600.5f);
			Assert.Equal("10:00:50", health.text);
			hud.SetHealth(-2f);
			Assert.Equal("00:00:00", health.text);

			// The game-over menu needs loaded persistent data, its ID and its private text and
			// track fields before ShowCallback can fill its texts.
			PersistenceManager<PersistentData>.Load();
			tracks.CurrentTrackIndex = 0;
			gameOver.ID = MenuID.GAME_OVER_MENU;
			Scene.Set(gameOver, "_timePlayed", played);
			Scene.Set(gameOver, "_score", new GameObject("Score").AddComponent<TextMesh>());
			Scene.Set(gameOver, "_highScore", new GameObject("HighScore").AddComponent<TextMesh>());
			Scene.Set(gameOver, "_trackManager", tracks);
			Game.TimePlayed = 125.37f;
			// ShowCallback is non-public, so reflection calls it with true, and it formats
			// Game.TimePlayed in the same way as the HUD.
			typeof(GameOverMenu).GetMethod("ShowCallback", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gameOver, new object[] { true });
			Assert.Equal("02:05:37", played.text);
		}

		[Fact]
		public void AMenuToldToHideWhileItUnveilsHidesOnceItHasAppeared()
		{
			LoadingMenu menu = new GameObject("LoadingMenu").AddComponent<LoadingMenu>();

			Scene.Set(menu, "_buttons", new Ixrito.UI.Menu.Touch[0]);
			menu.Go();
			// Two frames after Go let the menu start before Show. Hide comes one frame into the
			// show, and the 0.1 s run lets it finish appearing and then hide.
			Engine.Step();
			Engine.Step();
			menu.Show(true);
			Engine.Step();
			menu.Hide();
			Engine.Run(0.1f);
			Assert.False(menu.IsVisible());
		}

		/// <summary>
		/// The first run's language menu has no Back; the language menu goes back to where it was
		/// opened (main menu or pause menu), the level select to the main menu.
		/// </summary>
		[Fact]
		public void BackReturnsToTheMenuThatOpenedIt()
		{
			// The first Back is sent while the initial language menu is up, which has no Back, so
			// the host prints "no such button on screen". Escape then acts as Back from the level
			// select and the pause menu's language menu.
			string text = Play("wait 12;show;click BACK;wait 0.5;click ENGLISH;wait 3;click LANGUAGE;wait 0.5;click BACK;wait 0.5;"
				+ "click START_GAME;wait 0.5;key Escape;wait 0.5;click START_GAME;wait 0.5;click SELECT_TRACK_1;wait 5;"
				+ "click PAUSE;wait 0.5;click LANGUAGE;wait 0.5;key Escape;wait 0.5;show");
			// The first five state lines are dropped, so the comparison starts at the camera move
			// to the main menu. Substring(7) strips the seven-character "state: " prefix.
			string[] states = text.Split('\n').Where(l => l.StartsWith("state: ")).Skip(5).ToArray();

			Assert.Contains("menu LANGUAGE_MENU: ENGLISH SPANISH\n", text);
			Assert.Contains("no such button on screen", text);
			Assert.Equal(new[] { "MOVING_CAMERA_TO_MAIN_MENU", "SHOWING_INITIAL_LANGUAGE_MENU", "SHOWING_MAIN_MENU", "SHOWING_LANGUAGE_MENU",
				"SHOWING_MAIN_MENU", "SHOWING_LEVEL_SELECT", "SHOWING_MAIN_MENU", "SHOWING_LEVEL_SELECT", "MOVING_CAMERA_TO_GAME", "SHOWING_GAME",
				"SHOWING_PAUSE_MENU", "SHOWING_LANGUAGE_MENU", "SHOWING_PAUSE_MENU" }, states.Select(s => s.Substring(7)));
			Assert.Contains("menu PAUSE_MENU: BACK RETRY MAIN_MENU", text);
		}

		/// <summary>
		/// With one supported language a fresh install asks nothing: that language is set and kept,
		/// and no language button is offered.
		/// </summary>
		[Fact]
		public void AFreshInstallWithOneLanguageTakesTheFirstSupported()
		{
			// A Texts component exists before the static SupportedLanguages is read and replaced.
			new GameObject("Texts").AddComponent<Texts>();
			bool[] supported = Texts.SupportedLanguages;
			// The static array is swapped for one with only Spanish set and put back in finally,
			// so later tests see the original set even if an assertion fails.
			try
			{
				Texts.SupportedLanguages = new bool[supported.Length];
				Texts.SupportedLanguages[(int)LANGUAGE.SPANISH] = true;
				string text = Play("wait 12;show");

				Assert.DoesNotContain("LANGUAGE_MENU", text);
				Assert.Contains("state: MOVING_CAMERA_TO_MAIN_MENU\nstate: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME PREV_VEHICLE NEXT_VEHICLE SHOW_ACHIEVEMENTS", text);
				Assert.Contains("[Jugar]", text);
				Assert.False(Texts.LanguageNeverSet);
				Assert.Equal(LANGUAGE.SPANISH, Texts.CurrentLanguage);
			}
			finally
			{
				Texts.SupportedLanguages = supported;
			}
		}
	}
}
