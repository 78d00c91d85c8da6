using System;
using System.Collections.Generic;
using System.Linq;
using Ixrito.Persistence;
using Ixrito.UI.Menu;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Touch = Ixrito.UI.Menu.Touch;

namespace Ixrito.Tests
{
	/// <summary>
	/// The rules the ads rest on: eight minutes between interstitials, the 24-hour pause a
	/// rewarded ad buys, and ads staying on without a paid ad remover.
	/// </summary>
	public class StoreAdsRuleTests : HostTest
	{
		#region TESTS ////////////////////////////////////////////////////////////////////////////
		[Fact]
		public void AnInterstitialComesNoSoonerThanEightMinutesAfterTheLast()
		{
			int ads = 0;

			// First ad on leaving pause for the main menu; then paused again in a new game.
			Play(StoreAdsJobTests.FIRST_RUN + ";" + StoreAdsJobTests.PAUSE_TO_MENU + ";" + StoreAdsJobTests.PLAY + ";click PAUSE;wait 1");
			Find<AdManager>().OnAdDone += success => ads++;

			// The game stays paused for 460 s (a single frame of unscaled time), then the player
			// leaves for the main menu: 467 s after the last ad.
			Engine.Step(460f);
			LeaveForTheMainMenu();
			Assert.Equal(0, ads);

			Click(MenuButtons.START_GAME, 1f);
			Click(MenuButtons.SELECT_TRACK_1, 2f);
			Click(MenuButtons.PAUSE, 1f);
			Engine.Step(10f);
			LeaveForTheMainMenu();
			Assert.Equal(1, ads);
		}

		[Fact]
		public void WithEveryVehicleUnlockedTheRewardedAdTurnsInterstitialsOffForADay()
		{
			PersistenceManager<PersistentData>.Load();
			PersistenceManager<PersistentData>.Data.UnlockedItems.AddRange(new[] { "VEHICLE_1", "VEHICLE_2", "VEHICLE_3" });
			PersistenceManager<PersistentData>.Save(true);

			string output = Play(StoreAdsJobTests.FIRST_RUN + ";show;click DELAY_ADS;wait 1;" + StoreAdsJobTests.PAUSE_TO_MENU + ";show");
			PersistenceManager<PersistentData>.Load();
			DateTime delayed = DateTime.FromBinary(long.Parse(PersistenceManager<PersistentData>.Data.NoAdsTime));

			Assert.Contains("[No ads for 24h] [24H]\n", output);
			Assert.Contains("Unity Ads: showing rewarded video", output);
			Assert.DoesNotContain("UNLOCKING", output);
			Assert.DoesNotContain(StoreAdsJobTests.AD, output);
			Assert.DoesNotContain("DELAY_ADS", output.Substring(output.LastIndexOf("menu MAIN_MENU")));
			Assert.InRange((DateTime.Now - delayed).TotalMinutes, 0, 1);
		}

		[Fact]
		public void AFreeVehicleWonFromThePauseOrTheGameOverMenuIsFollowedByAFreshGame()
		{
			const string WIN_THEN_PLAY = ";click DELAY_ADS;wait 2;click BACK;wait 4;" + StoreAdsJobTests.PLAY + ";show;wait 5;show";
			string pause = Play(StoreAdsJobTests.FIRST_RUN + ";" + StoreAdsJobTests.PLAY + ";click PAUSE;wait 1" + WIN_THEN_PLAY);
			// The ad also delayed ads for a day, which hides its button: that day is over.
			PersistenceManager<PersistentData>.Load();
			DelayedAgo(new TimeSpan(24, 1, 0));
			PersistenceManager<PersistentData>.Save(true);
			string gameOver = Play("wait 13;" + StoreAdsJobTests.PLAY + ";wait 45" + WIN_THEN_PLAY);

			Assert.All(new[] { pause, gameOver }, output =>
			{
				Assert.Contains("state: UNLOCKING_NEW_VEHICLE\nstate: MOVING_CAMERA_TO_MAIN_MENU\nstate: SHOWING_MAIN_MENU\n", output);
				Assert.Matches(@"\[00:30:00\] \[0\] (.*\n){5}.*\[00:2\d:\d\d\] \[0\] .*\n.*\n.*\nminimap: .* zombies 20\n", output);
			});
		}

		[Fact]
		public void TheDelayLastsTwentyFourHoursAndItsTimeLeftIsShownInHoursAndMinutes()
		{
			PersistenceManager<PersistentData>.Load();
			AdRemover adRemover = new GameObject("AdRemover").AddComponent<AdRemover>();

			Assert.False(adRemover.NoAds());
			adRemover.DelayAds();
			Assert.True(adRemover.NoAds());
			Assert.Equal("23:59", adRemover.DelayTimeLeft());

			DelayedAgo(new TimeSpan(20, 30, 30));
			Assert.True(adRemover.AdsDelayed());
			Assert.Equal("03:29", adRemover.DelayTimeLeft());
			DelayedAgo(new TimeSpan(23, 59, 0));
			Assert.True(adRemover.NoAds());
			DelayedAgo(new TimeSpan(24, 1, 0));
			Assert.False(adRemover.AdsDelayed());
			Assert.False(adRemover.NoAds());
		}

		[Fact]
		public void AFailedPurchaseOrAnotherPaidProductLeavesAdsOn()
		{
			List<bool> purchases = new List<bool>();
			AdRemover adRemover = new GameObject("AdRemover").AddComponent<AdRemover>();
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			PersistenceManager<PersistentData>.Load();
			Application.platform = RuntimePlatform.IPhonePlayer;
			// The store also sells another product, and that one the player has paid for.
			builder.AddProduct(AdRemover._productID, ProductType.NonConsumable, new IDs());
			builder.AddProduct("anotherProduct", ProductType.NonConsumable, new IDs());
			UnityPurchasing.Initialize(adRemover, builder);
			StandardPurchasingModule.MarkPaid("anotherProduct");
			AdRemover.OnPurchaseDone += purchases.Add;
			try
			{
				adRemover.Buy();
				adRemover.RestorePurchases();
			}
			finally
			{
				AdRemover.OnPurchaseDone -= purchases.Add;
			}

			Assert.Equal(new[] { false, false }, purchases);
			Assert.False(adRemover.Bought());
			Assert.False(adRemover.NoAds());
		}
		#endregion

		#region HELPERS //////////////////////////////////////////////////////////////////////////
		private static T Find<T>() where T : Component
		{
			return Engine.Objects.Select(go => go.GetComponent<T>()).First(c => c != null);
		}

		/// <summary>
		/// Clicks the button on screen, as the host's click does, then plays on for that long.
		/// </summary>
		private static void Click(MenuButtons button, float seconds)
		{
			Engine.Click(Engine.Objects.First(go => go.activeInHierarchy && go.GetComponent<Touch>() != null
				&& go.GetComponent<Touch>().ID == (int)button));
			Engine.Run(seconds);
		}

		private static void LeaveForTheMainMenu()
		{
			Click(MenuButtons.MAIN_MENU, 3f);
		}

		private static void DelayedAgo(TimeSpan time)
		{
			PersistenceManager<PersistentData>.Data.NoAdsTime = (DateTime.Now - time).ToBinary().ToString();
		}
		#endregion
	}
}
