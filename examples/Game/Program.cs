// The game's host: builds the scene, calls Main.Go() and plays it at 60 frames a second of game
// time, driven by commands read from standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Ixrito.UI.Menu;
using UnityEngine;
using Touch = Ixrito.UI.Menu.Touch;

namespace GameHost
{
	public static class Program
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		private	const string	USAGE	= "usage: Game [--data DIR] [--platform NAME]\n"
			+ "commands: wait S | click BUTTON | key KEY | drag X Y | release | show";

		private	static	Scene		_scene;
		private	static	FieldInfo	_stateField;
		private	static	string		_state;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		public static int Main(string[] args)
		{
			string data = "save";
			RuntimePlatform platform = RuntimePlatform.Android;
			string line;

			for (int i = 0; i < args.Length; i += 2)
			{
				if (i + 1 >= args.Length || (args[i] != "--data" && args[i] != "--platform")
					|| (args[i] == "--platform" && !Enum.TryParse(args[i + 1], out platform)))
				{
					Console.Error.WriteLine(USAGE);
					return 2;
				}
				if (args[i] == "--data")
				{
					data = args[i + 1];
				}
			}

			Console.OutputEncoding = Encoding.UTF8;
			Engine.Reset();
			Application.persistentDataPath = Path.GetFullPath(data);
			Application.platform = platform;
			Debug.Enabled = false;
			_scene = Scene.Build();
			_stateField = typeof(Ixrito.GameFrameWork.Main).GetField("_state", BindingFlags.Instance | BindingFlags.NonPublic);
			_state = null;
			_scene.Main.Go();

			// Application.Quit ends the program, as it ends the game on a device.
			while (!Application.HasQuit && (line = Console.ReadLine()) != null)
			{
				Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			return 0;
		}

		private static void Execute(string[] words)
		{
			float x = 0, y = 0;
			MenuButtons button;
			KeyCode key;

			if (words.Length == 0)
			{
				return;
			}
			switch (words[0])
			{
			case "wait" when words.Length == 2 && Number(words[1], out x):
				Frames((int)Math.Round(x * 60f));
				break;
			case "click" when words.Length == 2:
				GameObject target = null;
				if (Enum.TryParse(words[1], true, out button))
				{
					foreach (GameObject go in Engine.Objects)
					{
						Touch touch = go.GetComponent<Touch>();
						if (target == null && touch != null && touch.ID == (int)button && go.activeInHierarchy)
						{
							target = go;
						}
					}
				}
				if (target == null)
				{
					Console.WriteLine("no such button on screen");
				}
				else
				{
					Engine.Click(target);
				}
				break;
			case "key" when words.Length == 2 && Enum.TryParse(words[1], true, out key):
				Engine.PressKey(key);
				Frames(1);
				break;
			case "drag" when words.Length == 3 && Number(words[1], out x) && Number(words[2], out y):
				Engine.SetPointer(new Vector3(x, y, 0));
				break;
			case "release" when words.Length == 1:
				Engine.ReleasePointer();
				break;
			case "show" when words.Length == 1:
				Console.Write(Show());
				break;
			default:
				Console.WriteLine("unknown command: " + string.Join(" ", words));
				Console.WriteLine(USAGE);
				break;
			}
		}

		private static bool Number(string text, out float value)
		{
			return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Plays the frames one by one and prints Main's state each time it changes.
		/// </summary>
		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Engine.Step();
				string state = _stateField.GetValue(_scene.Main).ToString();
				if (state != _state)
				{
					_state = state;
					Console.WriteLine("state: " + state);
				}
			}
		}

		/// <summary>
		/// What a player sees: the menus showing with their visible buttons, the texts active and in
		/// view (shadow copies left out), the blocks counter, the car and the minimap's icons.
		/// </summary>
		public static string Show()
		{
			StringBuilder text = new StringBuilder();
			StringBuilder icons = new StringBuilder();
			Vehicle car = _scene.Vehicle;
			VehicleModel[] models = (VehicleModel[])Get(car, "_models");
			Vector3 pos = car.transform.position;
			int zombies = 0;

			foreach (MenuBase menu in _scene.Menus)
			{
				if (menu.IsVisible())
				{
					text.Append("menu " + menu.ID + ":");
					foreach (Touch touch in menu.GetComponentsInChildren<Touch>())
					{
						text.Append(" " + (MenuButtons)touch.ID);
					}
					text.AppendLine();
				}
			}
			text.Append("texts:");
			foreach (GameObject go in Engine.Objects)
			{
				TextMesh mesh = go.GetComponent<TextMesh>();
				if (mesh != null && go.activeInHierarchy && mesh.text.Length > 0 && !go.name.EndsWith("Shadow") && mesh != _scene.Blocks && OnScreen(go.transform))
				{
					text.Append(" [" + mesh.text.Replace("\n", " / ") + "]");
				}
				SpriteRenderer icon = go.GetComponent<SpriteRenderer>();
				if (icon != null && icon.enabled && go.activeInHierarchy && go.transform.parent == _scene.MiniMapCenter)
				{
					if (go.name.StartsWith("ZombieIcon"))
					{
						zombies++;
					}
					else
					{
						icons.Append(" " + go.name + " " + Point(go.transform.localPosition));
					}
				}
			}
			text.AppendLine();
			text.AppendLine("blocks: " + _scene.Blocks.text);
			text.AppendLine("car: " + models[(int)Get(car, "_currentModel")].name + (car.CurrentModelLocked() ? " (locked)" : string.Empty)
				+ " at " + Point(pos));
			if (zombies > 0)
			{
				icons.Append(" zombies " + zombies);
			}
			text.AppendLine("minimap:" + (icons.Length > 0 ? icons.ToString() : " -"));
			return text.ToString();
		}

		/// <summary>
		/// Whether the camera above it in the hierarchy has it in view (messages slide out of it).
		/// </summary>
		private static bool OnScreen(Transform transform)
		{
			for (Transform parent = transform; parent != null; parent = parent.parent)
			{
				Camera camera = parent.GetComponent<Camera>();
				if (camera != null)
				{
					Vector3 view = camera.WorldToViewportPoint(transform.position);
					return view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f && view.z > 0f;
				}
			}
			return true;
		}

		private static object Get(object target, string field)
		{
			return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		private static string Point(Vector3 p)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z);
		}
		#endregion
	}
}
