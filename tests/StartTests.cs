/*
 * Checks that the game opens on home with its main buttons, and that going to an unknown state id
 * is logged and leaves navigation unchanged.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartOpensHomeWithItsButtons()
	{
		Game.Start();
		Assert.Equal("home", Main.guiManager.stateCurrent.id);
		string screen = Game.Screen();
		foreach (string button in new[] { "ui_icon_play", "ui_icon_options", "ui_icon_controller", "ui_icon_removeAds", "ui_icon_customise" })
			Assert.Contains(button, screen);
		Game.NoExceptions();
	}

	[Fact]
	public void GotoAnIdWithNoStateStaysWhereItWas()
	{
		Game.Start();
		Game.Do("click ui_icon_options");
		// The unknown id is logged once and settings stays current, so back still returns home.
		Main.guiManager.Goto("nowhere");
		Assert.Equal("settings", Main.guiManager.stateCurrent.id);
		Assert.Equal(1, Game.Logged("no state 'nowhere'"));
		Game.Do("back");
		Assert.Equal("home", Main.guiManager.stateCurrent.id);
	}
}
