/*
 * Checks the menus and the tutorial by driving the host as a player would: tapping buttons by
 * name, feeding touches and collisions, and advancing frames or seconds. It then reads back the
 * state the stub components keep. The host gives null for a tap or hit that goes through and a
 * message for one that does not.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {
	Text tutorialText { get { return script<Text>("TutorialText/Text"); } }

	// frames until the tutorial shows a text, at most the seconds given
	void waitForText (string part, float seconds) {
		// The loop runs at most seconds times 60 single frames, so 3.1 seconds allows 186, and it
		// stops as soon as the text holds the part.
		for(int i = 0; i < seconds * 60 && !tutorialText.text.Contains(part); i++){
			host.frames(1);
		}
		Assert.Contains(part, tutorialText.text);
	}

	/// <summary>
	/// Each zombie takes two katana hits, one to wound a normal zombie and one to kill it, as the
	/// run tests show; zombies left of x -8 are skipped.
	/// </summary>
	void killZombies () {
		foreach(GameObject zombie in pool.getActiveEnemies().Where(z => z.transform.position.x > -8)){
			host.hit(id(zombie), "left_hand_katana");
			host.hit(id(zombie), "left_hand_katana");
		}
	}

	[Fact]
	public void theTutorialLeadsThroughEachMoveAndThenBackToTheMainMenu () {
		start();
		Assert.Null(host.click("BtnTutorial"));
		Assert.Equal(GameController.EXECUTION_TUTORIAL, gameController.getGameExecutionMode());
		Assert.True(script<Image>("TutorialText").enabled && script<Image>("TutorialText/ScrollHolder").enabled && tutorialText.enabled);
		Assert.Contains("to display joystick", tutorialText.text);
		// A touch on the left side brings up the joystick, and dragging it upward lifts the hero
		// above y -2.
		host.touch(100, 360, TouchPhase.Began);
		Assert.True(script<SpriteRenderer>("Joystick").enabled);
		Assert.Contains("swipe", tutorialText.text);
		host.touch(100, 600, TouchPhase.Moved);
		Assert.True(heroPos.y > -2);
		host.touch(100, 600, TouchPhase.Ended);
		// The swipe text holds for 2.9 seconds after the swipe ends and is gone 0.1 seconds later.
		host.wait(2.9f);
		Assert.Contains("swipe", tutorialText.text);
		host.wait(0.1f);
		Assert.Contains("to perform attack", tutorialText.text);

		host.touch(1000, 360, TouchPhase.Began, 3);
		Assert.Contains("swing_sword", script<Animator>("left_hand_katana").triggers);
		waitForText("Kill zombies", 3.1f);
		GameObject zombie = firstZombie();
		Assert.Equal(gameController.enemySpawnLoc_y[3], zombie.transform.position.y);
		killZombies();
		waitForText("Collect", 7.1f);

		// found can list several matches, so this takes the one named exactly JutsuScroll right of
		// x 0.
		GameObject scroll = found("JutsuScroll")
			.First(o => o.name == "JutsuScroll" && o.transform.position.x > 0);
		host.hit(id(scroll), "Hero");
		waitForText("Cast", 12.1f);
		Assert.Null(host.click("JutsuBtn0"));
		Assert.NotNull(host.obj("FireDragon(Clone)"));
		host.touch(1000, 360, TouchPhase.Began);
		Assert.Contains("Each scroll color", tutorialText.text);
		waitForText("Eliminate", 3.1f);
		Assert.Equal(player.maxMp - 1, player.mpSlider.value);

		// The bar stands one below full here; up to 20 rounds of two seconds and a kill sweep, at
		// most 40 seconds, fill it before the Ultra Slash step.
		for(int i = 0; i < 20 && player.mpSlider.value < player.maxMp; i++){
			host.wait(2f);
			killZombies();
		}
		waitForText("Ultra Slashes", 2.1f);
		Assert.Null(host.click("HeroStatusBar"));
		waitForText("Congratulation", 25f);
		host.wait(5.1f);
		Assert.Equal(GameController.EXECUTION_MENU, gameController.getGameExecutionMode());
		Assert.True(script<Image>("TutorialText") == null || !script<Image>("TutorialText").enabled);
	}

	[Fact]
	public void theTutorialsExitButtonReloadsTheLevel () {
		start();
		// Before the tutorial starts, the exit button shows no image, so the host refuses the tap.
		Assert.Equal("TutorialBtnExit shows no image: nothing to tap", host.click("TutorialBtnExit"));
		host.click("BtnTutorial");
		Assert.Null(host.click("TutorialBtnExit"));
		host.frames(2);
		Assert.Equal(GameController.EXECUTION_MENU, gameController.getGameExecutionMode());
		Assert.False(script<Image>("TutorialBtnExit").enabled);
	}

	[Fact]
	public void theShopAndCreditsMenusOpenFromTheMainMenuAndTheirCancelGoesBack () {
		start();
		Animator mainMenu = script<Animator>("ScrollMainMenu");
		foreach(string menu in new[] { "MenuShop", "MenuCredits" }){
			Assert.Null(host.click(menu == "MenuShop" ? "BtnShop" : "BtnCredits"));
			Assert.False(mainMenu.GetBool("main_menu_open"));
			Assert.True(script<Animator>(menu).GetBool("main_menu_open"));
			Assert.True(script<AudioSource>("AudioScrollSwoop").isPlaying);
			Assert.Null(host.click(menu + "/BtnCancel"));
			Assert.True(mainMenu.GetBool("main_menu_open"));
			Assert.False(script<Animator>(menu).GetBool("main_menu_open"));
		}
		host.click("BtnStart");
		// 1.6 seconds is past the 1.5-second delay that Shop.destroyObject gives Destroy, so both
		// menus are gone by then.
		host.wait(1.6f);
		Assert.Null(host.obj("MenuShop"));
		Assert.Null(host.obj("MenuCredits"));
	}

	[Fact]
	public void exitQuitsTheGame () {
		start();
		Assert.Null(host.click("BtnExit"));
		Assert.Contains("Warning: Exiting game", log);
		Assert.True(host.quit);
	}

	[Fact]
	public void aNewPlayerHasThreeHpAndTheKatanaAndASavedHealthLevelSetsTheMaxHp () {
		startRun();
		Assert.Equal(3, player.hpSlider.maxValue);
		Assert.True(host.obj("left_hand_katana").renderer.enabled);
		Assert.False(File.Exists(Path.Combine(saveDir, FileHandler.SAVE_FILE_NAME)));

		// start writes this save first and checks that the previous host raised no engine
		// exceptions before building a new one.
		startRun(new SavedGame { healthLv = 5 });
		Assert.Equal(5, player.hpSlider.maxValue);
		Assert.Equal("5", script<Text>("HpText").text);
	}
}
