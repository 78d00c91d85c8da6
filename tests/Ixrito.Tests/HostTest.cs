using System;
using System.IO;

namespace Ixrito.Tests
{
	/// <summary>
	/// Plays the game through its host (examples/Game) and its scene, as a player types commands,
	/// on this test's own save folder, and returns what the host printed. Random is seeded, so a
	/// run plays the same way each time.
	/// </summary>
	public abstract class HostTest : EngineTest
	{
		protected HostTest()
		{
			UnityEngine.Random.InitState(1);
		}

		protected string Play(string commands, params string[] options)
		{
			return Play(commands, null, null, options);
		}

		/// <summary>
		/// Plays, and runs the action when the host reads the given command line.
		/// </summary>
		protected string Play(string commands, string line, Action action, params string[] options)
		{
			TextReader stdin = Console.In;
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			string[] args = new string[options.Length + 2];

			args[0] = "--data";
			args[1] = _saveFolder;
			options.CopyTo(args, 2);
			Console.SetIn(new Commands(commands, line, action));
			Console.SetOut(output);
			try
			{
				GameHost.Program.Main(args);
			}
			finally
			{
				Console.SetIn(stdin);
				Console.SetOut(stdout);
			}
			return output.ToString().Replace("\r\n", "\n");
		}

		private sealed class Commands : StringReader
		{
			private readonly string _line;
			private readonly Action _action;

			public Commands(string commands, string line, Action action) : base(commands.Replace(";", "\n"))
			{
				_line = line;
				_action = action;
			}

			public override string ReadLine()
			{
				string line = base.ReadLine();
				if (line != null && line == _line)
				{
					_action();
				}
				return line;
			}
		}
	}
}
