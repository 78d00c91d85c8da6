using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BloodDrift;
using Ixrito.Persistence;
using Ixrito.PixelBlood;
using UnityEngine;
using Xunit;

namespace Ixrito.Tests
{
	/// <summary>
	/// The play jobs through the host. Each run is seeded, so zombies, pickups and coins stand where
	/// they stood when its commands were written; pickups and coins are found on the minimap.
	/// </summary>
	public class PlayJobTests : HostTest
	{
		// The first run's language menu, then the endless game on the first track: the countdown
		// ends 4 s after the track is picked.
		private const string START = "wait 12;click ENGLISH;wait 3;click START_GAME;wait 1;click SELECT_TRACK_1;";
		// The joystick placed low on the screen and pushed right: the car drives along +x +z.
		private const string RIGHT = "drag 640 200;wait 0.1;drag 740 200;";

		/// <summary>
		/// A first run each time, on a seeded Random.
		/// </summary>
		private string Play(int seed, string commands)
		{
			Directory.Delete(_saveFolder, true);
			Directory.CreateDirectory(_saveFolder);
			UnityEngine.Random.InitState(seed);
			return Play(commands);
		}

		private static string Drag(double degrees)
		{
			return string.Format(CultureInfo.InvariantCulture, "drag {0:0.#} {1:0.#};", 640 + 100 * Math.Cos(degrees * Math.PI / 180), 200 + 100 * Math.Sin(degrees * Math.PI / 180));
		}

		/// <summary>
		/// The joystick pushed toward an icon of the last minimap shown: the screen's axes run
		/// along the track's diagonals. The wait brings the car a little past the icon.
		/// </summary>
		private static string Toward(string shown, string icon)
		{
			Match car = Regex.Matches(shown, @"PlayerIcon \((\S+), (\S+), 0\)").Last();
			Match target = Regex.Matches(shown, icon + @" \((\S+), (\S+), 0\)").Last();
			double x = Number(target, 1) - Number(car, 1), z = Number(target, 2) - Number(car, 2);
			double seconds = Math.Round(Math.Sqrt(x * x + z * z) * 10 / 60 + 0.3, 1);
			return "drag 640 200;wait 0.1;" + Drag(Math.Atan2(z - x, x + z) * 180 / Math.PI) + "wait " + seconds.ToString(CultureInfo.InvariantCulture) + ";";
		}

		private static double Number(Match match, int group)
		{
			return double.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture);
		}

		private static T[] All<T>() where T : Component
		{
			return Engine.Objects.Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
		}

		[Fact]
		public void AfterTheCountdownTheJoystickLowOnTheScreenSteersUntilTheTimeRunsOut()
		{
			string text = Play(1, START + "wait 1.5;show;wait 3;drag 640 600;wait 0.1;drag 740 600;wait 1;show;release;" + RIGHT
				+ "wait 1;show;release;wait 40;show");
			string[] shown = text.Split("menu IN_GAME_MENU: ");

			Assert.Contains("[3] [Time left] [Score] [High score] [00:30:00]", shown[1]);
			Assert.Contains("[00:28:45]", shown[2]);
			Assert.Contains("car: Buggy at (0, 0, 0)", shown[2]);
			Assert.Contains("car: Buggy at (42.4, 0, 42.4)", shown[3]);
			Assert.Contains("state: SHOWING_GAME_OVER\n", shown[3]);
		}

		[Fact]
		public void AHitZombieGivesAPointAndHalfASecondBleedsOnTheFloorAndComesBack()
		{
			string text = Play(1, START + "wait 4.5;show;" + RIGHT + "wait 1.2;drag 640 300;wait 0.8;drag 540 200;wait 0.8;release;show;wait 6;show");
			string[] shown = text.Split("menu IN_GAME_MENU: ");
			float[] blood = Named("Floor").GetComponent<Renderer>().material.GetFloatArray("_Blood");
			Material splats = (Material)typeof(BloodBlitter).GetField("_mat", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(All<BloodBlitter>()[0]);

			Assert.Contains("[00:29:55] [0] [0]", shown[1]);
			Assert.Contains("zombies 20", shown[1]);
			Assert.Contains("[+0.50 second] [+0.50s] [FPS:60.00] [Time left] [Score] [High score] [00:27:15] [1] [0]", shown[2]);
			Assert.Contains("zombies 19", shown[2]);
			Assert.Contains("[FPS:60.00] [Time left] [Score] [High score] [00:21:15] [1] [0]", shown[3]);
			Assert.Contains("zombies 20", shown[3]);
			// The tire tracks leave blood on both floors, in the same one of their 30 x 30 cells.
			Vector4 splat = splats.GetVector(Shader.PropertyToID("_Zone1"));
			Assert.Equal(Array.FindIndex(blood, cell => cell > 0), (int)(splat.x * 30) + 30 * (int)(splat.y * 30));
		}

		[Fact]
		public void HitsInARowShowTheComboAndAChainOfFiveAddsTimeWithAMessage()
		{
			string circle = string.Concat(Enumerable.Range(0, 60).Select(i => Drag(30 * i) + "wait 0.25;show;"));
			string text = Play(7, START + "wait 4.5;click TEST_MACHINE_GUN;click TEST_RAPTORS;click TEST_BLADES;" + RIGHT + "wait 0.8;" + circle);

			Assert.Contains("[Combo] [00:25:90] [9] [0] [6]", text);
			Assert.Contains("[+3.00 seconds / +0.50 second / +0.50 second", text);
			Assert.Contains("[00:28:65] [9] [0] [Pause]", text);
			Assert.Contains("[5x combo!] [6X] [Extended time!] [+3.00s]", text);
		}

		[Fact]
		public void APickupOnTheMinimapAndTheTestButtonsFireEachPowerUpWithItsBar()
		{
			const string ARMED = START + "wait 4.5;click TEST_MACHINE_GUN;click TEST_BLADES;click TEST_RAPTORS;wait 1;show;wait 6;show;";
			string first = Play(1, ARMED);
			string text = Play(1, ARMED + Toward(first, "PowerUpIcon") + "show;release;wait 2;show");
			string[] shown = text.Split("menu IN_GAME_MENU: ");
			string type = Regex.Match(shown[3], @"\[Coins\] \[(Machine gun|Blades|Raptors|Mines)!\]").Groups[1].Value;

			Assert.Contains("[Blades!] [Machine gun!] [Raptors!] [Time left] [Score] [High score] [00:28:55] [0] [0]", shown[1]);
			// Standing still, the gun, blades and raptors hit a zombie; bullets and raptors leave the pickup.
			Assert.Contains("[Blades!] [Machine gun!] [Raptors!] [Time left] [Score] [High score] [00:23:05] [1] [0]", shown[2]);
			Assert.Contains("car: Buggy at (0, 0, 0)", shown[2]);
			Assert.Contains("PowerUpIcon", shown[2]);
			Assert.Equal(2, Regex.Matches(shown[3], @"\[" + type + @"!\]").Count);
			Assert.DoesNotContain("PowerUpIcon", shown[3]);
			Assert.DoesNotContain("[Coins] [" + type + "!]", shown[4]);
		}

		[Fact]
		public void TheCoinAddsABlockAndFiftyUnlockAVehicleWithTheGameFrozenUntilBack()
		{
			string first = Play(2, START + "wait 4.5;show");
			string text = Play(2, START + "wait 4.5;" + Toward(first, "CoinIcon") + "release;wait 0.1;show;click TEST_COINS;wait 3;show;click BACK;wait 1;show");
			string[] shown = text.Split("menu ");
			Match before = Regex.Match(shown[1], @"\[00:(\d\d):(\d\d)\]");

			Assert.Contains("blocks: 0", first);
			Assert.Contains("blocks: 1", shown[1]);
			Assert.NotEqual(Regex.Match(first, @"CoinIcon \S+ \S+").Value, Regex.Match(shown[1], @"CoinIcon \S+ \S+").Value);
			Assert.Contains("state: UNLOCKING_NEW_VEHICLE\n", text);
			Assert.Matches(@"^UNLOCKING_VEHICLE_MENU: BACK\ntexts: .* \[New vehicle!\] \[Continue\] \[(Pickup|Monster Truck|Tank)\]", shown[2]);
			Assert.EndsWith("state: SHOWING_GAME\n", shown[2]);
			// Frozen for the 3 s of the unlock screen: only the second after Back has run down.
			Assert.Contains("[00:" + (int.Parse(before.Groups[1].Value) - 1).ToString("D2") + ":" + before.Groups[2].Value + "]", shown[3]);
			Assert.Contains("blocks: 1", shown[3]);
			Assert.Equal(1, PersistenceManager<PersistentData>.Data.Blocks);
		}

		[Fact]
		public void TheDisplayShowsTimeScoresMinimapAndFramesAndTheCameraFollowsTheCar()
		{
			string text = Play(1, START + "wait 1.5;show;wait 3;" + RIGHT + "wait 1;release;wait 6;show");
			string[] shown = text.Split("menu IN_GAME_MENU: ");
			Transform camera = Named("CameraRig").transform;

			Assert.Contains("texts: [Coins] [FPS:60.00] [3] [Time left] [Score] [High score] [00:30:00] [0] [0] [Pause]", shown[1]);
			Assert.Contains("minimap: PlayerIcon (0, 0, 0) CoinIcon", shown[1]);
			Assert.Matches(@"\[Time left\] \[Score\] \[High score\] \[00:2\d:\d\d\] \[\d\] \[0\]", shown[2]);
			Assert.Matches(@"minimap: PlayerIcon \(4.2, 4.2, 0\) PowerUpIcon \(\S+, \S+, 0\) CoinIcon \(\S+, \S+, 0\) zombies \d+\n", shown[2]);
			Assert.Equal(Vehicle().transform.position, camera.position);
			// A hit shakes the camera.
			Assert.Equal(Vector3.zero, Named("Shake").transform.localPosition);
			typeof(Game).GetMethod("ZombieHitHandler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(All<Game>()[0], new object[] { Vector3.zero });
			Engine.Step();
			Assert.NotEqual(Vector3.zero, Named("Shake").transform.localPosition);
		}

		[Fact]
		public void TheSkyChangesZombiesLookDifferentTheTRexWandersAndTheWheelsTurn()
		{
			Play(1, START + "wait 4.5;" + RIGHT + "wait 0.5");
			Transform[] wheels = Vehicle().GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Wheel")).ToArray();
			Transform trex = All<TRex>()[0].transform;
			Color sky = RenderSettings.ambientSkyColor;
			Camera camera = Named("MainCamera").GetComponent<Camera>();
			Color background = camera.backgroundColor;
			Vector3 trexAt = trex.position;
			Quaternion rolled = wheels[2].localRotation;

			Engine.Step();
			Assert.NotEqual(rolled, wheels[2].localRotation);
			// The stick turned a quarter round: the front wheels go to their 45 degree stop.
			Engine.SetPointer(new Vector3(640, 300, 0));
			Engine.Step();
			Engine.Step();
			Assert.Equal(315f, wheels[0].localEulerAngles.y, 1);
			Engine.Run(2);
			Assert.NotEqual(sky, RenderSettings.ambientSkyColor);
			Assert.NotEqual(background, camera.backgroundColor);
			Assert.NotEqual(trexAt, trex.position);
			Assert.InRange(trex.position.x, 2000 - 85, 2000 + 85);
			Assert.InRange(trex.position.z, -85, 85);
			Assert.True(All<ZombieMeshSetter>().Select(z => z.Head.sharedMesh).Where(m => m != null).Distinct().Count() > 1);
		}

		private static Vehicle Vehicle()
		{
			return All<Vehicle>()[0];
		}

		private static GameObject Named(string name)
		{
			return Engine.Objects.First(go => go.name == name);
		}
	}
}
