/*
 * Runs the host twice. The first run shows the splash and the language menu, picks Spanish and
 * reaches the main menu. The second run skips the language menu and still shows Spanish texts.
 */
using Xunit;

namespace Ixrito.Tests
{
	public class StartUpTests : HostTest
	{
		[Fact]
		public void TheFirstRunAsksForTheLanguageAndTheNextGoesStraightToTheMainMenu()
		{
			string first = Play("wait 12;show;click SPANISH;wait 3;show");
			string second = Play("wait 12;show");

			Assert.Contains("state: SHOWING_SPLASH\n", first);
			Assert.Contains("menu LANGUAGE_MENU: ENGLISH SPANISH\n", first);
			Assert.Contains("menu MAIN_MENU: START_GAME", first);
			Assert.Contains("[Jugar]", first);
			Assert.Contains("blocks: 0\ncar: Buggy at", first);
			Assert.DoesNotContain("LANGUAGE_MENU", second);
			Assert.Contains("menu MAIN_MENU: START_GAME", second);
			Assert.Contains("[Jugar]", second);
		}
	}
}
