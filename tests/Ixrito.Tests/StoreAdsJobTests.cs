/*
 * Runs the host with command scripts to check interstitials around game over and leaving pause,
 * declined and paid ad removal, restoring purchases on iPhone, the shop's rewarded ad, and Play
 * Games sign-in and logout. The scripts are built from the constants below.
 * StandardPurchasingModule.MarkPaid and PlayGamesPlatform.Reset change service state between runs,
 * and PersistenceManager is reloaded to read what a run saved.
 */
using GooglePlayGames;
using Ixrito.Persistence;
using UnityEngine.Purchasing;
using Xunit;

namespace Ixrito.Tests
{
	/// <summary>
	/// The store, the ads and Play Games as a player meets them in the host's scene.
	/// </summary>
	public class StoreAdsJobTests : HostTest
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// FIRST_RUN picks English on the first run's language menu. Later runs within a test start
		/// with "wait 13" and no language click, since that menu no longer appears.
		/// </summary>
		internal	const string	FIRST_RUN		= "wait 12;click ENGLISH;wait 3";
		internal	const string	PLAY			= "click START_GAME;wait 1;click SELECT_TRACK_1;wait 2";
		/// <summary>
		/// PAUSE_TO_MENU includes PLAY, so it starts from the main menu, plays, pauses and leaves
		/// for the main menu.
		/// </summary>
		internal	const string	PAUSE_TO_MENU	= PLAY + ";click PAUSE;wait 1;click MAIN_MENU;wait 3";
		/// <summary>
		/// The exact line the host prints when an interstitial is shown. The tests check where it
		/// falls between state lines.
		/// </summary>
		internal	const string	AD				= "Admob: interstitial shown\n";
		#endregion

		#region TESTS ////////////////////////////////////////////////////////////////////////////
		[Fact]
		public void GameOverAndLeavingPauseForTheMainMenuGoThroughAnInterstitialAndScoresFollowTheAd()
		{
			string pause = Play(FIRST_RUN + ";" + PAUSE_TO_MENU);
			string gameOver = Play("wait 13;click SHOW_LEADERBOARDS;wait 1;" + PLAY + ";wait 48;show");

			Assert.Contains("state: SHOWING_MAIN_MENU_AD\n" + AD + "state: MOVING_CAMERA_TO_MAIN_MENU\n", pause);
			// The back-reference \1 requires the achievement's steps to equal the reported score.
			// (.*\n){3} allows three lines before the game-over menu state.
			Assert.Matches("state: SHOWING_GAME_OVER_AD\n" + AD + "Play Games: score (\\d+) reported to <LEADERBOARD_ID_LEVEL_1>\n"
				+ "Play Games: achievement <ACHIEVEMENT_ID_KILLS_100> at \\1 steps\n(.*\n){3}state: SHOWING_GAME_OVER_MENU\n", gameOver);
			Assert.Contains("menu GAME_OVER_MENU: RETRY MAIN_MENU", gameOver);
		}

		[Fact]
		public void RemoveAdsIsDeclinedUnpaidAndOncePaidRemovesAdsForGoodAndOffersFreeRoam()
		{
			string declined = Play(FIRST_RUN + ";click REMOVE_ADS;wait 1;show");
			// Marking the product paid before the second run makes its purchase succeed. The first
			// run, still unpaid, returns to the main menu with REMOVE_ADS still offered.
			StandardPurchasingModule.MarkPaid("adRemover");
			string paid = Play("wait 13;click REMOVE_ADS;wait 1;show;" + PAUSE_TO_MENU);
			// Load reads back what the paid run saved.
			PersistenceManager<PersistentData>.Load();

			Assert.Contains("state: BUYING_AD_REMOVER\nstate: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME PREV_VEHICLE", declined);
			Assert.Contains("REMOVE_ADS DELAY_ADS\n", declined);
			Assert.Contains("state: BUYING_AD_REMOVER\nstate: SHOWING_MAIN_MENU\nmenu MAIN_MENU: START_GAME START_FREE_ROAM PREV_VEHICLE", paid);
			Assert.DoesNotContain("REMOVE_ADS", paid);
			Assert.DoesNotContain(AD, paid);
			Assert.True(PersistenceManager<PersistentData>.Data.AdsRemoved);
		}

		[Fact]
		public void RestorePurchasesIsOfferedOnApplePlatformsAndBringsBackAPaidAdRemover()
		{
			// On the default platform there is no RESTORE_PURCHASES button. The second run passes
			// "--platform IPhonePlayer", where the button appears and restores the paid ad
			// remover.
			string android = Play(FIRST_RUN + ";click RESTORE_PURCHASES");
			StandardPurchasingModule.MarkPaid("adRemover");
			string iPhone = Play("wait 13;click RESTORE_PURCHASES;wait 1", "--platform", "IPhonePlayer");
			PersistenceManager<PersistentData>.Load();

			Assert.Contains("no such button on screen", android);
			Assert.Contains("state: RESTORING_PURCHASES\nstate: BUYING_AD_REMOVER\nstate: SHOWING_MAIN_MENU\n", iPhone);
			Assert.True(PersistenceManager<PersistentData>.Data.AdsRemoved);
		}

		[Fact]
		public void TheShopsRewardedAdGivesAFreeVehicleThenCountsDownToTheNext()
		{
			string output = Play(FIRST_RUN + ";click DELAY_ADS;wait 1;show;click BACK;wait 1;show");

			Assert.Contains("Unity Ads: showing rewarded video", output);
			Assert.Contains("state: UNLOCKING_NEW_VEHICLE\nmenu UNLOCKING_VEHICLE_MENU: BACK\n", output);
			// Only the last main menu, shown after Back from the unlock screen, is checked. It
			// shows the countdown and no "car: Buggy" line.
			string menu = output.Substring(output.LastIndexOf("menu MAIN_MENU"));
			Assert.Contains("[Free vehicle] [23:59]\n", menu);
			Assert.DoesNotContain("car: Buggy", menu);
		}

		[Fact]
		public void PlayGamesSignsInForItsScreensSignsInAgainOnTheNextStartAndLogsOut()
		{
			string first = Play(FIRST_RUN + ";click SHOW_ACHIEVEMENTS;wait 1;click SHOW_LEADERBOARDS;wait 1");
			// A new start of the app: the service holds no session yet.
			PlayGamesPlatform.Reset();
			// Once the session is reset, the second run signs in again during the splash and then
			// logs out. The third run, after the logout, does not sign in at all.
			string second = Play("wait 13;click LOGOUT;wait 1");
			string third = Play("wait 13");

			Assert.Contains("state: STARTING_AUTHENTICATION\nPlay Games: signed in as ", first);
			Assert.Contains("state: AUTHENTICATING\nPlay Games achievements (0):\nstate: SHOWING_MAIN_MENU\nPlay Games leaderboards (0):\n", first);
			Assert.StartsWith("state: SHOWING_SPLASH\nPlay Games: signed in as ", second);
			Assert.Contains("state: LOGGING_OUT\nPlay Games: signed out\nstate: SHOWING_MAIN_MENU\n", second);
			Assert.DoesNotContain("signed in", third);
			Assert.Contains("state: SHOWING_MAIN_MENU\n", third);
		}
		#endregion
	}
}
