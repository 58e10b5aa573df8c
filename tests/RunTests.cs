/*
 * Plays whole runs from the start button and checks the run's rules against game time. These cover
 * zombie spawns, hero moves and hits, sword kills and loot, game over with saving, pausing, and
 * pool reuse and growth. Most waits sit just either side of a timing, such as a 1.5-second guard
 * checked at 1.6, so each test pins when a change happens.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest {
	[Fact]
	public void startingARunSpawnsZombiesInTheLanesAndCountsTheMetres () {
		startRun();
		Assert.Equal(player.heroDefaultPos, heroPos);
		Assert.False(script<Animator>("ScrollMainMenu").GetBool("main_menu_open"));
		Assert.True(host.obj("HeroStatusBar").activeSelf && host.obj("BtnPause").activeSelf);
		// The interstitial is requested as the run starts, and LocalAdClient logs its creation.
		Assert.Contains("Ads: interstitial ninja-interstitial created", log);
		host.wait(0.35f);
		Assert.Equal("Ready", script<Text>("CenterText").text);
		Assert.Empty(pool.getActiveEnemies());
		host.wait(2f);
		GameObject zombie = Assert.Single(pool.getActiveEnemies());
		Assert.Contains(zombie.transform.position.y, gameController.enemySpawnLoc_y);
		Assert.InRange(zombie.transform.position.x, 12.5f, 13f);
		host.wait(1f);
		// Going from 12.5–13 to 5–7 within a second means the zombie walks between 5.5 and 8 units
		// a second.
		Assert.InRange(zombie.transform.position.x, 5f, 7f);
		// The run covers 33 metres after 3.35 seconds, about ten a second.
		Assert.Equal("33m", script<Text>("ScoreUI").text);
		Assert.True(script<AudioSource>("AudioMain").volume > script<AudioSource>("AudioIntro").volume);
	}

	[Fact]
	public void theZombieMixSpawnWaitAndGameSpeedFollowTheDistance () {
		startRun();
		// a held touch keeps the burrowed zombie of a hero standing still away
		host.touch(100, 360, TouchPhase.Began);
		// The touch counts are written as seconds times 60: 34, then 20, then 50 more.
		host.touch(100, 360, TouchPhase.Stationary, 34 * 60);
		// IsType checks the exact type and fails on null, so every active enemy must carry a
		// component that is exactly ZombieNormal; fat and burrowed zombies only come later.
		Assert.All(pool.getActiveEnemies(), z => Assert.IsType<ZombieNormal>(z.GetComponent<ZombieNormal>()));
		host.touch(100, 360, TouchPhase.Stationary, 20 * 60);
		Assert.Contains(pool.getActiveEnemies(), z => z.GetComponent<ZombieFat>() != null);
		Assert.Contains(pool.getActiveEnemies(), z => z.GetComponent<ZombieBurrowed>() != null);
		Assert.True(gameController.spawnWait < 0.5f);
		Assert.Equal(1f, Time.timeScale);
		host.touch(100, 360, TouchPhase.Stationary, 50 * 60);
		Assert.Contains(pool.getActiveEnemies(), z => z.GetComponent<ZombieNormal>().walkSpeed >= 12);
		Assert.True(gameController.currentGamespeed > 1f);
		Assert.Equal(gameController.currentGamespeed, Time.timeScale);
	}

	[Fact]
	public void aTouchOnTheLeftThirdShowsTheJoystickAndMovesTheHeroUpAndDownWithinTheBorders () {
		startRun();
		host.touch(100, 360, TouchPhase.Began);
		Assert.True(script<SpriteRenderer>("Joystick").enabled);
		Assert.Equal(-7.5f, host.obj("Joystick").transform.position.x, 2);
		host.touch(100, 700, TouchPhase.Moved, 60);
		// Dragging far up or down for 60 or 120 steps leaves the hero within 0.1 of the border,
		// not past it.
		Assert.InRange(heroPos.y, MovementController.topBorder - 0.1f, MovementController.topBorder + 0.1f);
		host.touch(100, 10, TouchPhase.Moved, 120);
		Assert.InRange(heroPos.y, MovementController.btmBorder - 0.1f, MovementController.btmBorder + 0.1f);
		host.touch(100, 10, TouchPhase.Ended);
		Assert.False(script<SpriteRenderer>("Joystick").enabled);
	}

	[Fact]
	public void theSwordCutsAZombieDownForItsBountyAndItGoesBackToItsPool () {
		startRun();
		host.wait(2.4f);
		GameObject zombie = firstZombie();
		ZombieNormal zombieScript = zombie.GetComponent<ZombieNormal>();
		// Loot is switched off so that the energy after the kill is the bounty alone.
		zombieScript.lootChanceEnergy = zombieScript.lootChanceScroll = zombieScript.lootChanceHealth = 0;
		host.key(KeyCode.A);
		Assert.Contains("swing_sword", script<Animator>("left_hand_katana").triggers);
		Assert.True(script<AudioSource>("AudioKatanaSwing").isPlaying);

		float x = zombie.transform.position.x;
		// The first hit wounds: the zombie turns red, a damage text of 1 appears at its x, and it
		// is knocked to the right within six frames.
		Assert.Null(host.hit(id(zombie), "left_hand_katana"));
		Assert.Equal(new Color(1, 0, 0, 1), zombie.GetComponent<SpriteRenderer>().color);
		Text damage = Assert.Single(found("DamageObj"),
			o => o.transform.position.x == x).GetComponentInChildren<Text>();
		Assert.Equal("1", damage.text);
		host.frames(6);
		Assert.True(zombie.transform.position.x > x);
		host.wait(0.7f);
		Assert.Equal(pool.poolPos, damage.transform.position);

		// The second hit kills, counting a normal kill and paying bountyEnergy into the energy
		// bar.
		Assert.Null(host.hit(id(zombie), "left_hand_katana"));
		Assert.Equal(1, score.zombieNormalKill);
		Assert.Equal(zombieScript.bountyEnergy, player.mpSlider.value);
		Assert.Contains("zombie_death", zombie.GetComponent<Animator>().triggers);
		host.wait(0.8f);
		// 0.8 seconds after dying, the zombie is parked at poolPos with its collider off and is
		// out of the active list.
		Assert.Equal(pool.poolPos, zombie.transform.position);
		Assert.False(zombie.GetComponent<Collider2D>().enabled);
		Assert.DoesNotContain(zombie, pool.getActiveEnemies());
	}

	[Fact]
	public void aKilledZombieMayDropEnergyAScrollOrARiceBall () {
		startRun();
		host.wait(3.4f);
		GameObject[] zombies = pool.getActiveEnemies().Take(3).ToArray();
		// Each row makes one of the three zombies drop something for certain: energy, a scroll or
		// a rice ball.
		float[][] chances = { new[] { 1f, 0, 0 }, new[] { 0, 1f, 0 }, new[] { 0, 0, 1f } };
		// A log hit first takes the hero to 2 HP, so the rice ball has something to heal and HP
		// ends at 3.
		host.hit("WoodLog", "hero_shadow");
		for(int i = 0; i < 3; i++){
			ZombieNormal zombieScript = zombies[i].GetComponent<ZombieNormal>();
			zombieScript.lootChanceEnergy = chances[i][0];
			zombieScript.lootChanceScroll = chances[i][1];
			zombieScript.lootChanceHealth = chances[i][2];
			zombieScript.takeDamage(2, zombies[i].transform.position);
		}
		// 1 + 3 × 0.15 = 1.45, checked to three decimal places.
		Assert.Equal(1 + 3 * 0.15f, player.mpSlider.value, 3);
		Assert.Equal(3, player.hpSlider.value);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name.Contains("Wrapper(Clone)")));
		Assert.False(script<Image>("JutsuBtn0").enabled);
		// The dropped scroll takes under 1.6 seconds to reach slot 0, and by then no drop wrapper
		// is left.
		host.wait(1.6f);
		Assert.True(script<Image>("JutsuBtn0").enabled);
		Assert.Equal(1, score.scrollCollected);
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name.Contains("Wrapper(Clone)"));
	}

	[Fact]
	public void aHitCostsOneHpAndTheHeroCannotBeHitAgainForASecondAndAHalf () {
		startRun();
		host.wait(1f);
		Assert.Null(host.hit("WoodLog", "hero_shadow"));
		Assert.Equal(2, player.hpSlider.value);
		Assert.Contains("ui_face_shake", script<Animator>("BarFace").triggers);
		Assert.Contains("take_damage", script<Animator>("hero_face").triggers);
		Assert.Contains(found("DamageObj"), o => o.transform.position.Equals(heroPos)
			&& o.GetComponentInChildren<Text>().text == "-1");
		// An immediate second hit gives a message instead of null; after 1.6 seconds, past the 1.5
		// of the test's name, hits land again.
		Assert.NotNull(host.hit("WoodLog", "hero_shadow"));
		host.wait(1.6f);
		Assert.Null(host.hit("WoodLog", "hero_shadow"));
		Assert.Equal(1, player.hpSlider.value);
	}

	[Fact]
	public void atZeroHpTheGameOverMenuShowsTheScoresSavesTheBestAndSpaceStartsAgain () {
		startRun();
		host.wait(2.4f);
		GameObject zombie = firstZombie();
		host.hit(id(zombie), "left_hand_katana");
		host.hit(id(zombie), "left_hand_katana");
		// Three log hits 1.6 seconds apart, each past the 1.5-second guard, take the hero from 3
		// HP to 0.
		for(int i = 0; i < 3; i++){
			host.wait(1.6f);
			host.hit("WoodLog", "hero_shadow");
		}
		Assert.True(gameController.gameOver);
		host.wait(0.5f);
		// Game over slows time to 0.3, and Escape cannot pause it.
		Assert.Equal(0.3f, Time.timeScale);
		host.key(KeyCode.Escape);
		Assert.False(gameController.pauseGame);
		host.wait(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(script<Animator>("MenuGameover").GetBool("main_menu_open"));
		Assert.Equal("72m", script<Text>("Paper/TopDistance/score").text);
		Assert.Equal("1", script<Text>("Paper/TopKills/score").text);
		Assert.Equal("1", script<Text>("Paper/TopJutsuCollected/score").text);
		Assert.Equal("1", script<Text>("Paper/CoinsCollected/score").text);
		Assert.Equal("103", script<Text>("Paper/Overall/score").text);
		Assert.Contains("Ads: interstitial ninja-interstitial shown", log);
		SavedGame saved = FileHandler.readJsonSaveFile();
		Assert.Equal(72, saved.bestDistance);
		Assert.Equal(103, saved.bestScore);

		host.key(KeyCode.Space);
		// Space leaves game over at once, destroying the banner, and one frame later the main menu
		// is back with the new best.
		Assert.Contains("Ads: banner ninja-banner destroyed", log);
		host.frames(1);
		Assert.True(script<Animator>("ScrollMainMenu").GetBool("main_menu_open"));
		Assert.Equal(GameController.EXECUTION_MENU, gameController.getGameExecutionMode());
		Assert.Equal("Best: 103", script<Text>("BestScore").text);
	}

	[Fact]
	public void pauseStopsTimeInARunOnlyAndItsExitStartsAgain () {
		start();
		host.key(KeyCode.Escape);
		Assert.False(gameController.pauseGame);
		host.click("BtnStart");
		host.wait(1f);
		host.key(KeyCode.Escape);
		host.frames(12);
		Assert.Equal(0f, host.obj("MenuPause").transform.position.y);
		// Once paused, the time scale is 0 and the main music is turned down, after 12 frames for
		// the scroll to drop to y 0.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameController.audioMainVolumeDown, script<AudioSource>("AudioMain").volume);
		host.wait(1f);
		// A second of waiting while paused adds nothing to the 10 metres run in the first second.
		Assert.Equal(10, score.distanceTravelled);
		Assert.Null(host.click("BtnResume"));
		host.frames(12);
		Assert.Equal(10f, host.obj("MenuPause").transform.position.y);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameController.audioMainVolumeUp, script<AudioSource>("AudioMain").volume);
		// a resume before the scroll is down sends it back up
		host.key(KeyCode.Escape);
		host.frames(1);
		host.key(KeyCode.Escape);
		host.frames(12);
		Assert.Equal(10f, host.obj("MenuPause").transform.position.y);

		host.click("BtnPause");
		Assert.True(gameController.pauseGame);
		host.frames(12);
		Assert.Null(host.click("MenuPause/BtnExit"));
		host.frames(2);
		Assert.Equal(GameController.EXECUTION_MENU, gameController.getGameExecutionMode());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void aHeroStandingStillFor50MetresMeetsABurrowedZombieInHisLane () {
		startRun();
		// At about ten metres a second, 5 seconds is just short of the 50 metres of the test's
		// name and 5.2 just past it.
		host.wait(5f);
		Assert.DoesNotContain(pool.getActiveEnemies(), z => z.GetComponent<ZombieBurrowed>() != null);
		host.wait(0.2f);
		GameObject burrowed = Assert.Single(pool.getActiveEnemies(), z => z.GetComponent<ZombieBurrowed>() != null);
		Assert.Equal(heroPos.y, burrowed.transform.position.y);
		Assert.InRange(burrowed.transform.position.x, 11.5f, 13f);
	}

	[Fact]
	public void theCollisionControlReturnsAZombieToItsPoolAndAPoolNearlyUsedUpGrows () {
		startRun();
		host.wait(2.4f);
		GameObject zombie = firstZombie();
		Assert.Null(host.hit(id(zombie), "CollisionControl"));
		host.frames(1);
		Assert.Equal(pool.poolPos, zombie.transform.position);
		Assert.Empty(pool.getActiveEnemies());
		host.wait(0.5f);
		// Half a second on, the same object is spawned again: the pool reuses it.
		Assert.Equal(zombie, Assert.Single(pool.getActiveEnemies()));
		// The pool of 8 grows to 9 within 1.5 more seconds, logging a warning as it makes a new
		// ZombieNormal.
		Assert.Equal(8, pool.NUM_OF_ZOMBIE1);
		host.wait(1.5f);
		Assert.Equal(9, pool.NUM_OF_ZOMBIE1);
		Assert.Contains("Warning: New ZombieNormal was generated", log);
	}
}
