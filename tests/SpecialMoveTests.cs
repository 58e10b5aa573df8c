/*
 * Checks the special moves: jutsu scrolls collected into three slots and cast from slot 0, the
 * Ultra Slash of a full energy bar, a saved power dash, the special of each saved sword, thrown
 * pickup weapons, and the dimming of the scene light. Saved games passed to startRun set the dash
 * count, the equipped sword and its level before the run begins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpecialMoveTests : GameTest {
	[Fact]
	public void scrollsFillTheFreeSlotsFlashWhenFullAndTheFireDragonIsCastFromSlotZero () {
		startRun();
		// The range values 0 to 3 become the scroll kinds, and the hero touches each one a frame
		// apart.
		GameObject[] scrolls = Enumerable.Range(0, 4).Select(scrollOnRoad).ToArray();
		foreach(GameObject scroll in scrolls){
			Assert.Null(host.hit(id(scroll), "Hero"));
			host.frames(1);
		}
		// The three slots take kinds 0 to 2, so the fourth scroll is left on the road, faded to
		// alpha 0.2.
		Assert.Equal("spriteFireScroll", script<Image>("JutsuBtn0").sprite.name);
		Assert.Equal("spriteIllusionScroll", script<Image>("JutsuBtn2").sprite.name);
		Assert.Equal(3, score.scrollCollected);
		Assert.True(script<AudioSource>("AudioPickupScroll").isPlaying);
		Assert.Equal(0.2f, scrolls[3].GetComponent<SpriteRenderer>().color.a);

		// Casting slot 0 sends the fire dragon out four units left of the hero and shifts the
		// other scrolls down a slot, emptying slot 2.
		Assert.Null(host.click("JutsuBtn0"));
		GameObject dragon = host.obj("FireDragon(Clone)");
		Assert.Equal(heroPos.x - 4, dragon.transform.position.x, 3);
		Assert.True(dragon.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("spriteWaterScroll", script<Image>("JutsuBtn0").sprite.name);
		Assert.Equal("spriteIllusionScroll", script<Image>("JutsuBtn1").sprite.name);
		Assert.False(script<Image>("JutsuBtn2").enabled);
		host.frames(1);
		Assert.Equal(pool.poolPos, scrolls[0].transform.position);
		host.wait(5f);
		Assert.Null(host.obj("FireDragon(Clone)"));
	}

	[Fact]
	public void theWaterShieldTakesAHitAndEachIllusionTakesTwoZombies () {
		startRun();
		host.hit(id(scrollOnRoad(1)), "Hero");
		host.hit(id(scrollOnRoad(2)), "Hero");
		host.frames(1);
		host.click("JutsuBtn0");
		Assert.Contains("shieldAppears", script<Animator>("BubbleShield").triggers);
		// The shield takes the log hit in place of the hero's HP and breaks.
		host.hit("WoodLog", "hero_shadow");
		Assert.Equal(3, player.hpSlider.value);
		Assert.Contains("shieldDestroy", script<Animator>("BubbleShield").triggers);
		Assert.Equal(0, player.bubbleShieldHp);

		host.click("JutsuBtn0");
		IllusionHandler top = script<IllusionHandler>("illusionJutsuTop");
		Assert.Equal(2, script<IllusionHandler>("illusionJutsuBtm").illusionHp);
		host.wait(2.4f);
		GameObject zombie = firstZombie();
		// The top illusion goes from 2 to 1 to -1 over two hits, then turns its collider off; the
		// zombie counts as one kill.
		Assert.Null(host.hit(id(zombie), "illusionJutsuTop"));
		Assert.Equal(1, top.illusionHp);
		Assert.Null(host.hit(id(zombie), "illusionJutsuTop"));
		Assert.Equal(-1, top.illusionHp);
		Assert.False(top.GetComponent<Collider2D>().enabled);
		Assert.Equal(1, score.zombieNormalKill);
	}

	[Fact]
	public void theLightningScrollStrikesActiveEnemiesForFiveSeconds () {
		startRun();
		host.wait(3f);
		GameObject scroll = scrollOnRoad(3);
		host.hit(id(scroll), "Hero");
		host.frames(1);
		host.click("JutsuBtn0");
		Vector3[] zombies = pool.getActiveEnemies().Select(z => z.transform.position).ToArray();
		GameObject strike = found("LightningStrike(Clone)")
			.Single(o => o.transform.position.x > 0);
		Assert.Contains(strike.transform.position, zombies);
		Assert.True(strike.GetComponent<AudioSource>().isPlaying);
		Assert.Contains("lightning_strike", strike.GetComponent<Animator>().triggers);
		// The scroll stays off the pool until at least 4.8 seconds and is back by 5.4, about the
		// five seconds of the test's name.
		host.wait(4.8f);
		Assert.NotEqual(pool.poolPos, scroll.transform.position);
		host.wait(0.6f);
		Assert.Equal(pool.poolPos, scroll.transform.position);
	}

	[Fact]
	public void aFullEnergyBarCastsTheUltraSlash () {
		startRun();
		host.wait(2.4f);
		// Slider values are clamped to maxValue, so adding 20 leaves the bar at 10.
		player.increaseMpValue(20);
		host.frames(1);
		Assert.Equal(10, player.mpSlider.value);
		Assert.True(script<Image>("BarFlame").enabled);
		// Tapping the full bar empties it and goes through slow motion; the Ultra Slash mode
		// starts 2.1 seconds later at time scale 3.5.
		Assert.Null(host.click("HeroStatusBar"));
		Assert.Equal(0, player.mpSlider.value);
		Assert.Equal(GameController.EXECUTION_SLOWMO, gameController.getGameExecutionMode());
		Assert.Equal(UltraSlashHandler.ULTRA_NAME, script<GUIText>("SpecialActivationBox").text);
		host.wait(2.1f);
		Assert.Equal(GameController.EXECUTION_ULTRA_SLASH, gameController.getGameExecutionMode());
		Assert.Equal(3.5f, Time.timeScale);
		GameObject zombie = firstZombie();
		Assert.Null(host.hit(id(zombie), "UltraSlash"));
		Assert.Equal(1, score.zombieNormalKill);
		// hero_shadow's collider is off during the slash and comes back 1.6 seconds after normal
		// mode returns.
		Assert.False(script<Collider2D>("hero_shadow").enabled);
		host.wait(5f);
		Assert.Equal(GameController.EXECUTION_NORMAL, gameController.getGameExecutionMode());
		Assert.Equal(1f, Time.timeScale);
		host.wait(1.6f);
		Assert.True(script<Collider2D>("hero_shadow").enabled);
	}

	[Fact]
	public void aSavedPowerDashRunsTwentyTimesFasterForAHundredSeconds () {
		startRun(new SavedGame { dash1000Count = 2 });
		Assert.Equal("x2", script<Text>("PowerDashActivateBtn/Text").text);
		host.wait(1.1f);
		Assert.True(script<Animator>("PowerDashActivateBtn").GetBool("main_menu_open"));
		Assert.Null(host.click("PowerDashActivateBtn"));
		// Using a dash writes the save at once, lowering the count from 2 to 1.
		Assert.Equal(1, FileHandler.readJsonSaveFile().dash1000Count);
		Assert.Equal(GameController.EXECUTION_POWER_DASH, gameController.getGameExecutionMode());
		Assert.Equal(20f, Time.timeScale);
		host.key(KeyCode.Escape);
		Assert.False(gameController.pauseGame);
		// At time scale 20, the dash's 5 host seconds, ending between 4.9 and 5.1, are 100 seconds
		// of game time; at about ten metres a second that gives the 1000 to 1050 metres checked
		// below.
		host.wait(4.9f);
		Assert.Equal(GameController.EXECUTION_POWER_DASH, gameController.getGameExecutionMode());
		host.wait(0.2f);
		Assert.Equal(GameController.EXECUTION_NORMAL, gameController.getGameExecutionMode());
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(score.distanceTravelled, 1000, 1050);
	}

	[Fact]
	public void theLaserSwordCastsASlashThatVanishesOnTheFirstZombieAndCoolsDown () {
		startRun(new SavedGame { weaponEquipped = "Engetsu Blade", swordLaserLv = 1 });
		Assert.True(host.obj("left_hand_laser").renderer.enabled);
		host.frames(1);
		Assert.Null(host.obj("left_hand_katana"));
		Assert.Null(host.obj("LightningStrikeSword"));
		Assert.True(script<Image>("BtnWeaponSpecial").enabled);
		host.wait(2.4f);
		host.key(KeyCode.S);
		GameObject laser = host.obj("LaserSlashSword");
		Assert.True(laser.transform.position.x > heroPos.x + 2);
		Assert.False(script<Button>("BtnWeaponSpecial/Button").interactable);
		Assert.Equal("BtnWeaponSpecial/Button is not interactable", host.click("BtnWeaponSpecial/Button"));
		GameObject zombie = firstZombie();
		Assert.Null(host.hit(id(zombie), "LaserSlashSword"));
		// The laser leaves the zombie at 1 hit point and vanishes on it.
		Assert.Equal(1, zombie.GetComponent<ZombieNormal>().hitPoint);
		Assert.Contains("vanish", laser.GetComponent<Animator>().triggers);
		host.wait(2.6f);
		// 2.6 seconds later the slash is parked 7 units past the enemy spawn x, and the cooldown
		// is over with the slider back at 0.
		Assert.Equal(gameController.enemySpawnLoc_x + 7, laser.transform.position.x);
		Assert.True(script<Button>("BtnWeaponSpecial/Button").interactable);
		Assert.Equal(0, script<Slider>("BtnWeaponSpecial/Slider").value);
	}

	[Fact]
	public void theLightningSwordStrikesAheadTheHeavyOneHitsForTwoAndTheKatanaHasNoSpecial () {
		startRun(new SavedGame { weaponEquipped = "Raijin Blade", swordLightningLv = 1 });
		host.frames(1);
		Assert.Null(host.obj("LaserSlashSword"));
		Assert.Null(host.click("BtnWeaponSpecial/Button"));
		host.frames(7);
		GameObject lightning = host.obj("LightningStrikeSword");
		// Seven frames after the tap, the lightning strikes four units ahead of the hero.
		Assert.Equal(heroPos.x + 4, lightning.transform.position.x, 3);
		Assert.True(lightning.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(3.5f, script<Slider>("BtnWeaponSpecial/Slider").maxValue);

		startRun(new SavedGame { weaponEquipped = "Odachi Blade", swordHeavyLv = 1 });
		host.wait(2.4f);
		GameObject zombie = firstZombie();
		// One heavy-sword hit kills a normal zombie, which takes two katana hits, and this sword
		// has no special button.
		Assert.Null(host.hit(id(zombie), "left_hand_heavy"));
		Assert.Equal(1, score.zombieNormalKill);
		Assert.Null(host.obj("BtnWeaponSpecial/Button"));

		// A blade with level 0 falls back to the katana and shows no special controls.
		startRun(new SavedGame { weaponEquipped = "Engetsu Blade" });
		host.frames(1);
		Assert.True(host.obj("left_hand_katana").renderer.enabled);
		Assert.Null(host.obj("left_hand_laser"));
		Assert.Null(host.obj("BtnWeaponSpecial/Button"));
		Assert.Null(host.obj("BtnWeaponSpecial/Slider"));
	}

	[Fact]
	public void aPickedUpWeaponFillsSlotZeroAndEachThrowFliesRightUntilTheSlotEmpties () {
		startRun();
		PowerupWeapon weapon = script<PowerupWeapon>("PowerupWeapon");
		int count = weapon.getWeaponCount();
		string name = weapon.getPowerupWeaponName() == "shuriken" ? "Shuriken" : "Kunai";
		Assert.Null(host.hit("PowerupWeapon", "Hero"));
		Assert.Equal(weapon.getPowerupWeaponSprite(), script<Image>("BtnWeapon0").sprite);
		Assert.Equal("x" + count, script<Text>("BtnWeapon0/Text").text);
		Assert.Null(host.click("BtnWeapon0"));
		GameObject thrown = host.obj(name + "(Clone)");
		// The throw starts one unit right of the hero and is two units right six frames later.
		Assert.Equal(heroPos.x + 1, thrown.transform.position.x, 3);
		host.frames(6);
		Assert.Equal(heroPos.x + 2, thrown.transform.position.x, 3);
		Assert.Equal("x" + (count - 1), script<Text>("BtnWeapon0/Text").text);
		// The remaining throws, half a second apart, empty the slot: no image, empty text, and
		// taps refused.
		for(int i = 1; i < count; i++){
			host.click("BtnWeapon0");
			host.wait(0.5f);
		}
		Assert.False(script<Image>("BtnWeapon0").enabled);
		Assert.Equal("", script<Text>("BtnWeapon0/Text").text);
		Assert.Equal("BtnWeapon0 shows no image: nothing to tap", host.click("BtnWeapon0"));
	}

	[Fact]
	public void theSceneLightDimsAndComesBack () {
		start();
		gameController.lightingDim();
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), script<Light>("Directional Light").color);
		gameController.lightingUnDim();
		Assert.Equal(new Color(1, 1, 1), script<Light>("Directional Light").color);
	}
}
