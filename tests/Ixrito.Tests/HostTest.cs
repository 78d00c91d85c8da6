using System;
using System.IO;

namespace Ixrito.Tests
{
	/// <summary>
	/// Plays the game through its host (examples/Game) and its scene, as a player types commands,
	/// on this test's own save folder, and returns what the host printed.
	/// </summary>
	public abstract class HostTest : EngineTest
	{
		protected string Play(string commands, params string[] options)
		{
			TextReader stdin = Console.In;
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			string[] args = new string[options.Length + 2];

			args[0] = "--data";
			args[1] = _saveFolder;
			options.CopyTo(args, 2);
			Console.SetIn(new StringReader(commands.Replace(";", "\n")));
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
	}
}
