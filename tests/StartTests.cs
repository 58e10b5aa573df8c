/*
 * Verifies that after start() the game loads level1 in menu mode, with the main menu open, pause
 * button and status bar hidden, intro audio playing and banner ads logged.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void theGameStartsFromTheIntroAndShowsTheMainMenuWithABanner () {
		start();
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.True(script<Animator>("ScrollMainMenu").GetBool("main_menu_open"));
		Assert.False(host.obj("BtnPause").activeSelf);
		Assert.False(host.obj("HeroStatusBar").activeSelf);
		Assert.Equal(GameController.EXECUTION_MENU, gameController.getGameExecutionMode());
		Assert.True(script<AudioSource>("AudioIntro").isPlaying);
		// Banner creation and display are checked only through exact log text, not on the ad
		// object itself.
		Assert.Contains("Ads: banner ninja-banner created, 320x50 at Bottom", log);
		Assert.Contains("Ads: banner ninja-banner shown", log);
	}
}
