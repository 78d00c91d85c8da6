/*
 * Checks the game rules behind the play jobs, driving the engine one frame or a few seconds at a
 * time instead of through typed commands. Some tests play the host up to driving with Drive and
 * then hit a zombie directly; others build the host's scene with Scene.Build and call components
 * such as the chain tracker, pickups and power-ups themselves. Private fields are read by
 * reflection and set with Scene.Set, so a renamed field breaks these tests.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using BloodDrift;
using GameHost;
using UnityEngine;
using Xunit;

namespace Ixrito.Tests
{
	/// <summary>
	/// The rules the play jobs rest on: in a game played up to driving, or on the host's scene with
	/// nothing started.
	/// </summary>
	public class PlayRuleTests : HostTest
	{
		private static T Find<T>() where T : Component
		{
			return Engine.Objects.Select(go => go.GetComponent<T>()).First(c => c != null);
		}

		private static float TimeLeft(Game game)
		{
			// If the field is renamed, GetField returns null and GetValue throws a
			// NullReferenceException.
			return (float)typeof(Game).GetField("_timeLeft", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
		}

		/// <summary>
		/// The endless game on the first track, driving, with the car parked off every zombie's way;
		/// then a wandering zombie is hit the given number of times in a row.
		/// </summary>
		private Game Drive()
		{
			UnityEngine.Random.InitState(1);
			Play("wait 12;click ENGLISH;wait 3;click START_GAME;wait 1;click SELECT_TRACK_1;wait 4.5");
			Find<Vehicle>().transform.position = new Vector3(0, 0, -140);
			return Find<Game>();
		}

		private static void Hit(int hits)
		{
			// The same zombie is hit every time, and calling OnHit directly skips collisions, so
			// every hit joins one chain.
			Zombie zombie = Engine.Objects.Select(go => go.GetComponent<Zombie>()).First(z => z != null && z.OnHit != null);
			for (int i = 0; i < hits; i++)
			{
				zombie.OnHit(zombie.transform.position);
			}
		}

		[Theory]
		[InlineData(4, 0f)]
		[InlineData(5, 2.5f)]
		[InlineData(15, 7.5f)]
		public void AChainOfFiveOrMoreAddsHalfItsLengthInSecondsWhenItEnds(int hits, float bonus)
		{
			Game game = Drive();
			ComboTracker chain = Find<ComboTracker>();
			float left = TimeLeft(game);
			int frames;

			Hit(hits);
			// Counts the frames until the chain drops back to zero; 0.5 s more is then run.
			for (frames = 0; chain.Combo > 0; frames++)
			{
				Engine.Step();
			}
			Engine.Run(0.5f);

			// Assumes 60 frames a second: the clock loses (frames + 30) / 60 s. With 5 hits, 2.5 s
			// comes from the hits and 2.5 s more as the bonus.
			Assert.Equal(left + hits * 0.5f + bonus - (frames + 30) / 60f, TimeLeft(game), 3);
			// F2 with the invariant culture turns 2.5 into "2.50", as the host shows it.
			Assert.Equal(bonus > 0, Program.Show().Contains("[Extended time!] [+" + bonus.ToString("F2", CultureInfo.InvariantCulture) + "s]"));
			// The messages hide again once their time is up.
			Engine.Run(1f);
			Assert.DoesNotContain(Engine.Objects, go => go.name == "Container" && go.activeInHierarchy);
		}

		[Theory]
		[InlineData(1, 2f)]
		[InlineData(2, 1.85f)]
		[InlineData(5, 1.4f)]
		[InlineData(12, 0.5f)]
		public void EachHitAfterTheFirstShortensTheChainWindowDownToItsFloor(int hits, float window)
		{
			Scene.Build();
			Engine.Step();
			ComboTracker chain = Find<ComboTracker>();
			int frames = 0, combo;

			for (int i = 0; i < hits; i++)
			{
				chain.Chain();
			}
			do
			{
				Engine.Step();
				frames++;
			}
			while (!chain.ChainLost(out combo));

			Assert.Equal(hits, combo);
			// The windows fit 2 s less 0.15 s for each hit after the first: 5 hits give 2 − 4 ×
			// 0.15 = 1.4 s. Twelve would give 0.35 s but stop at 0.5 s. The 0.02 s slack is about
			// one frame.
			Assert.InRange(frames / 60f, window - 0.02f, window + 0.02f);
		}

		[Theory]
		[InlineData(1, false)]
		[InlineData(2, true)]
		public void TheTimeRunningOutEndsTheGameOnlyWhenNoChainOfTwoOrMoreRuns(int hits, bool waits)
		{
			Game game = Drive();

			Hit(hits);
			// With 0.1 s left, the 0.5 s run passes zero. One hit has no chain to wait for; with
			// two, the game ends within the next 2 s.
			Scene.Set(game, "_timeLeft", 0.1f);
			Engine.Run(0.5f);
			Assert.Equal(!waits, game.GameOver);
			Engine.Run(2f);
			Assert.True(game.GameOver);
		}

		/// <summary>
		/// A game stopped once its level is complete, and restarted as retry does, starts over.
		/// </summary>
		[Fact]
		public void AGameStoppedOnACompleteLevelStartsOverWhenRestarted()
		{
			Game game = Drive();

			Game.GameMode = Game.GAME_MODE.HIGHSCORE_LEVELS;
			// A thousand kills make the level complete on the next frame.
			Scene.Set(game, "_zombiesKilledThisLevel", 1000);
			Engine.Step();
			Assert.True(game.LevelComplete);
			game.StopGame();
			game.ReStartGame();
			Engine.Run(0.5f);
			Assert.False(game.LevelComplete);
		}

		[Fact]
		public void APickupIsNeverOfTheTypeDrawnJustBefore()
		{
			GameObject go = new GameObject("PickUp");
			PowerUpPickUp pickUp = go.AddComponent<PowerUpPickUp>();
			OnTrigger trigger = go.AddComponent<OnTrigger>();
			// TOTAL stands for "nothing drawn yet", so the first draw passes the check.
			PowerUpPickUp.PICKUP last = PowerUpPickUp.PICKUP.TOTAL, drawn = last;
			int[] counts = new int[(int)PowerUpPickUp.PICKUP.TOTAL];

			// The bare object has no scene wiring, so the model and trigger are set by hand.
			Scene.Set(pickUp, "_model", new GameObject("Model"));
			Scene.Set(pickUp, "_collider", trigger);
			pickUp.OnPickup += type => drawn = type;
			Engine.Step();
			for (int i = 0; i < 200; i++)
			{
				pickUp.SetPickup();
				// Firing the trigger raises OnPickup with the type that SetPickup drew.
				trigger.OnEnter(null);
				Assert.NotEqual(last, drawn);
				counts[(int)drawn]++;
				last = drawn;
			}
			// Across 200 draws every type must turn up at least once.
			Assert.DoesNotContain(0, counts);
		}

		[Theory]
		[InlineData(PowerUpPickUp.PICKUP.GUN, "GunBar")]
		[InlineData(PowerUpPickUp.PICKUP.BLADES, "BladesBar")]
		[InlineData(PowerUpPickUp.PICKUP.EGG, "RaptorsBar")]
		public void APowerUpPickedAgainWhileActiveAddsItsTime(PowerUpPickUp.PICKUP type, string bar)
		{
			Scene scene = Scene.Build();
			Engine.Step();
			PowerUpSettings settings = Find<PowerUpManager>().GetSettings(type);
			GameObject ui = Engine.Objects.First(go => go.name == bar);

			scene.Vehicle.ActivatePowerUp(settings);
			Engine.Run(3f);
			scene.Vehicle.ActivatePowerUp(settings);
			// Counted from the first activation, this stops 0.1 s short of twice ActiveTime and
			// the next run goes 0.1 s past it. With an ActiveTime of 10, the bar is up at 19.9 s
			// and gone by 20.1 s.
			Engine.Run(2 * settings.ActiveTime - 3.1f);
			Assert.True(ui.activeSelf);
			Engine.Run(0.2f);
			Assert.False(ui.activeSelf);
		}

		/// <summary>
		/// The car, moved a unit a frame, lays its mines FireInterval units apart; it drives on over
		/// them without setting them off, and a zombie walking onto one does.
		/// </summary>
		[Fact]
		public void MinesAreLaidEveryFireIntervalUnitsAndGoOffUnderAZombie()
		{
			Scene scene = Scene.Build();
			Engine.Step();
			PowerUpSettings settings = Find<PowerUpManager>().GetSettings(PowerUpPickUp.PICKUP.MINES);
			Transform car = scene.Vehicle.transform;
			Vector3 start = car.position;

			scene.Vehicle.ActivatePowerUp(settings);
			Engine.Step();
			for (int i = 1; i <= 80; i++)
			{
				car.position = start + new Vector3(i, 0, 0);
				Engine.Step();
			}
			// Laid mines are found by their active Model child whose parent holds a Mine.
			Mine[] laid = Engine.Objects.Where(go => go.name == "Model" && go.activeInHierarchy).Select(go => go.transform.parent.GetComponent<Mine>())
				.Where(mine => mine != null).ToArray();
			Assert.Equal(new float[] { 1, 2, 3, 4, 5 }, laid.Select(mine => (mine.transform.position.x - start.x) / settings.FireInterval).OrderBy(x => x));

			// A copy of a zombie is put on the first mine; two frames let it set the mine off.
			Zombie zombie = Object.Instantiate(Find<Zombie>());
			zombie.transform.position = laid[0].transform.position;
			Engine.Step();
			Engine.Step();
			Assert.False(laid[0].GetComponentsInChildren<Transform>(true).First(t => t.name == "Model").gameObject.activeSelf);
			Assert.Equal("Blink", zombie.GetComponentInChildren<Renderer>(true).sharedMaterial.name);
		}
	}
}
