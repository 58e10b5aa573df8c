// The example host's scenes and prefabs: in Unity they come from scene files, here they are built in code.
// Every script comes from src/.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the example host's scenes and prefabs in code through the engine stub's registration
/// calls. Engine.loadScene runs a registered builder after destroying the previous scene's objects.
/// </summary>
public static class Scenes {
	/// <summary>
	/// World position of every prefab root. Copies made by Instantiate with no position start here,
	/// because the engine copies the original's position.
	/// </summary>
	static readonly Vector3 poolPos = new Vector3(-10, -15, 0);

	public static void register () {
		// Scene 0 holds a single object carrying IntroLoad, and the lambda builds it only when
		// that scene loads.
		Engine.registerScene(0, "intro", () => make("Intro").AddComponent<IntroLoad>());
		Engine.registerScene(1, "level1", buildLevel1);
		// Prefabs are built once here, not per scene. Engine.registerPrefab takes them out of the
		// scene list, so loadScene never destroys them and they outlive every scene change.
		registerPrefabs();
	}

	// a new object, at its parent's position unless placed
	static GameObject make (string name, GameObject parent = null, string tag = null) {
		GameObject obj = new GameObject(name);
		// A null tag leaves the default tag. A given tag is what FindGameObjectWithTag and
		// Camera.main search for.
		if(tag != null) obj.tag = tag;
		if(parent != null){
			obj.transform.SetParent(parent.transform);
			// Resetting the local position puts a child on its parent's origin. Callers that want
			// another place pass the result to at, which then sets the world position.
			obj.transform.localPosition = Vector3.zero;
		}
		return obj;
	}

	static GameObject at (GameObject obj, float x, float y, float z) {
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}

	static void sprite (GameObject obj, bool enabled = true) {
		obj.AddComponent<SpriteRenderer>().enabled = enabled;
	}

	/// <summary>
	/// A collider made with enabled false takes no part in Engine.trigger, which returns false
	/// while either collider is disabled, until a script enables it.
	/// </summary>
	static void collider (GameObject obj, bool enabled = true) {
		obj.AddComponent<BoxCollider2D>().enabled = enabled;
	}

	static void spriteAnimatorCollider (GameObject obj) {
		sprite(obj);
		obj.AddComponent<Animator>();
		collider(obj);
	}

	/// <summary>
	/// Each sound is its own root object named after the clip, so scripts can fetch it with
	/// GameObject.Find, as Shop does with AudioScrollSwoop.
	/// </summary>
	static AudioSource audio (string name, float volume = 1f) {
		AudioSource source = make(name).AddComponent<AudioSource>();
		source.volume = volume;
		return source;
	}

	static void flying (GameObject obj) {
		obj.AddComponent<ProjectileFlying>().flySpeed = 10;
	}

	static void image (GameObject obj, bool enabled) {
		obj.AddComponent<Image>().enabled = enabled;
	}

	static void text (GameObject obj, bool enabled = true) {
		obj.AddComponent<Text>().enabled = enabled;
	}

	/// <summary>
	/// Button children are reached by name: Shop, for example, looks up BtnCancel under MenuShop
	/// with transform.Find, so these names must stay as they are.
	/// </summary>
	static void buttons (GameObject parent, params string[] names) {
		foreach(string name in names){
			make(name, parent).AddComponent<Button>();
		}
	}

	/// <summary>
	/// The whole hierarchy is made inside one call to the builder. No Start runs until the next
	/// Engine.step, so scripts that look objects up by tag or name in Start find all of them.
	/// </summary>
	static void buildLevel1 () {
		// The MainCamera tag is how Camera.main finds this camera. A size of 5 gives a view 10
		// world units high in ScreenToWorldPoint.
		GameObject camera = at(make("Main Camera", null, "MainCamera"), 0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 5;

		// ScoreHandler gets both GameController and InitialSetup from the object tagged
		// GameController, so these components have to share this one object.
		GameObject controller = make("GameController", null, "GameController");
		controller.AddComponent<GameController>();
		controller.AddComponent<PoolHandler>();
		controller.AddComponent<InitialSetup>();
		controller.AddComponent<AdsHandler>();
		controller.AddComponent<TutorialHandler>();
		make("Directional Light").AddComponent<Light>();

		GameObject hero = at(make("Hero", null, "Player"), -7, -2, 6);
		hero.AddComponent<PlayerController>();
		hero.AddComponent<AudioSource>();
		collider(hero);
		GameObject whole = make("hero_whole_sprite", hero, "hero_whole_sprite");
		sprite(whole, false);
		whole.AddComponent<Animator>();
		whole.AddComponent<UltraSlashHandler>();
		collider(whole, false);
		foreach(string part in new[] { "hero_face", "hero_right_hand", "hero_legs" }){
			GameObject obj = make(part, hero, part);
			sprite(obj);
			obj.AddComponent<Animator>();
		}
		GameObject shadow = make("hero_shadow", hero);
		sprite(shadow);
		collider(shadow);
		shadow.AddComponent<PlayerDamageHandler>();
		sprite(make("scarf", hero));
		foreach(string sword in new[] { "katana", "laser", "lightning", "heavy" }){
			// Each sword is placed at world x -6, one unit right of the hero at -7, at the hero's
			// height and depth.
			spriteAnimatorCollider(at(make("left_hand_" + sword, hero), -6, -2, 6));
		}
		spriteAnimatorCollider(make("BubbleShield", hero, "BubbleShield"));
		foreach(string illusion in new[] { "illusionJutsuTop", "illusionJutsuBtm" }){
			// The two illusions sit one unit above and below the hero: y -1 for the name ending in
			// Top, and y -3 for the other.
			GameObject obj = at(make(illusion, hero), -7, illusion.EndsWith("Top") ? -1 : -3, 6);
			obj.AddComponent<IllusionHandler>();
			sprite(obj);
			obj.AddComponent<Animator>();
			collider(obj, false);
		}

		collider(at(make("CollisionControl"), -12, -2, 6));
		GameObject joystick = make("Joystick");
		sprite(joystick, false);
		joystick.AddComponent<MovementController>();
		sprite(make("JoystickTop"), false);

		// Speeds come from the GameController just added, so each layer gets that component's
		// field values as they stand before any of its code has run.
		GameController speeds = controller.GetComponent<GameController>();
		string[] layers = { "Midground1", "Background1", "Background2", "Background3" };
		float[] layerSpeeds = { speeds.scrollingSpeedMidground, speeds.scrollingSpeedBackground1, speeds.scrollingSpeedBackground2, speeds.scrollingSpeedBackground3 };
		// layers and layerSpeeds pair by index, so both arrays must keep the same length and
		// order. Each layer is tagged with its own name.
		for(int i = 0; i < layers.Length; i++){
			GameObject layer = make(layers[i], null, layers[i]);
			sprite(layer);
			layer.AddComponent<BackgroundScroll>().scrollSpeed = layerSpeeds[i];
		}
		make("BlackoutFilter", null, "BlackoutFilter").AddComponent<GUITexture>();
		make("EventSystem", null, "EventSystem").AddComponent<EventSystem>();
		foreach(string name in new[] { "WarningBubble", "EnergyWrapper", "RiceballWrapper", "FireballFlying" }){
			sprite(make(name));
		}
		GameObject log = make("WoodLog");
		sprite(log);
		collider(log);
		GameObject fireDragon = make("FireDragon");
		sprite(fireDragon);
		fireDragon.AddComponent<AudioSource>();
		collider(fireDragon);
		flying(fireDragon);
		GameObject shuriken = make("Shuriken", null, "Shuriken");
		flying(shuriken);
		GameObject shurikenJutsu = make("ShurikenJutsu", shuriken);
		sprite(shurikenJutsu);
		collider(shurikenJutsu);
		GameObject kunai = make("Kunai", null, "Kunai");
		sprite(kunai);
		collider(kunai);
		flying(kunai);
		GameObject weapon = at(make("PowerupWeapon", null, "PowerupWeapon"), 5, -2, 6);
		sprite(weapon);
		collider(weapon);
		PowerupWeapon weaponScript = weapon.AddComponent<PowerupWeapon>();
		weaponScript.spriteShuriken = new Sprite("spriteShuriken");
		weaponScript.spriteKunai = new Sprite("spriteKunai");
		GameObject laser = make("LaserSlashSword");
		spriteAnimatorCollider(laser);
		laser.AddComponent<AudioSource>();
		GameObject lightning = make("LightningStrikeSword");
		lightning.AddComponent<Animator>();
		lightning.AddComponent<AudioSource>();
		collider(lightning);
		GameObject ultraSlash = make("UltraSlash");
		ultraSlash.AddComponent<Animator>();
		collider(ultraSlash);
		sprite(make("UltraFilterLayer"), false);
		GameObject activationBox = make("SpecialActivationBox");
		sprite(activationBox, false);
		activationBox.AddComponent<GUIText>().enabled = false;
		activationBox.AddComponent<Animator>();

		// The intro track plays at once at a low volume, while the main track is created silent
		// and not playing.
		audio("AudioIntro", 0.05f).Play();
		audio("AudioMain", 0f);
		foreach(string name in new[] { "AudioGameoverNinja", "AudioScrollSwoop", "AudioKatanaSwing", "AudioPickupScroll",
			"AudioPickupHealth", "AudioUltraSlash", "AudioCutSingle", "AudioIllusionSplit" }){
			audio(name);
		}

		GameObject canvas = make("Canvas");
		GameObject scoreUI = make("ScoreUI", canvas);
		text(scoreUI);
		scoreUI.AddComponent<ScoreHandler>();
		text(make("BestScore", scoreUI));
		GameObject centerText = make("CenterText", canvas);
		text(centerText);
		centerText.AddComponent<Animator>();
		GameObject statusBar = make("HeroStatusBar", canvas);
		statusBar.AddComponent<Button>().interactable = false;
		make("BarFace", statusBar).AddComponent<Animator>();
		image(make("BarFlame", statusBar), false);
		make("HpSlider", statusBar).AddComponent<Slider>();
		text(make("HpText", statusBar));
		make("MpSlider", statusBar).AddComponent<Slider>();
		text(make("MpText", statusBar));
		make("ManaText", canvas).AddComponent<Animator>();
		GameObject manaUsage = make("ManaUsageText", canvas);
		text(manaUsage);
		manaUsage.AddComponent<Animator>();
		make("BtnPause", canvas).AddComponent<Button>();
		GameObject powerDash = make("PowerDashActivateBtn", canvas);
		powerDash.AddComponent<Button>();
		powerDash.AddComponent<Animator>();
		text(make("Text", powerDash));

		// The main menu, pause and game over scrolls start at world y 10. Shop looks up
		// ScrollMainMenu by this name to toggle its main_menu_open flag.
		GameObject mainMenu = at(make("ScrollMainMenu", canvas), 0, 10, 0);
		mainMenu.AddComponent<Animator>();
		buttons(mainMenu, "BtnStart", "BtnExit", "BtnShop", "BtnCredits", "BtnTutorial");
		GameObject shop = make("MenuShop", canvas);
		shop.AddComponent<Animator>();
		shop.AddComponent<Shop>();
		buttons(shop, "BtnCancel");
		GameObject credits = make("MenuCredits", canvas);
		credits.AddComponent<Animator>();
		buttons(credits, "BtnCancel");
		buttons(at(make("MenuPause", canvas), 0, 10, 0), "BtnResume", "BtnExit");
		GameObject gameover = at(make("MenuGameover", canvas), 0, 10, 0);
		gameover.AddComponent<Animator>();
		GameObject paper = make("Paper", gameover);
		text(make("Title", paper));
		foreach(string name in new[] { "TopDistance", "TopKills", "TopJutsuCollected", "CoinsCollected", "Overall" }){
			text(make("score", make(name, paper)));
		}

		for(int i = 0; i < 3; i++){
			GameObject jutsuBtn = make("JutsuBtn" + i, canvas, "JutsuBtn" + i);
			jutsuBtn.AddComponent<Button>();
			image(jutsuBtn, false);
		}
		for(int i = 0; i < 2; i++){
			GameObject weaponBtn = make("BtnWeapon" + i, canvas);
			weaponBtn.AddComponent<Button>();
			image(weaponBtn, false);
			text(make("Text", weaponBtn));
		}
		GameObject weaponSpecial = make("BtnWeaponSpecial", canvas);
		image(weaponSpecial, false);
		weaponSpecial.AddComponent<WeaponSpecialHandler>();
		buttons(weaponSpecial, "Button");
		make("Slider", weaponSpecial).AddComponent<Slider>();
		GameObject tutorialText = make("TutorialText", canvas);
		image(tutorialText, false);
		image(make("ScrollHolder", tutorialText), false);
		text(make("Text", tutorialText), false);
		GameObject tutorialExit = make("TutorialBtnExit", canvas);
		image(tutorialExit, false);
		tutorialExit.AddComponent<Button>();
		text(make("Text", tutorialExit), false);
	}

	// each prefab sits at the pool position, outside the scene until instantiated
	static void registerPrefabs () {
		// The script follows the name: a name containing fat gets ZombieFat, one containing burrow
		// gets ZombieBurrowed, and the three others get ZombieNormal.
		foreach(string name in new[] { "zombie1_enemy", "zombie2_enemy", "zombie3_enemy", "zombie_fat_enemy", "zombie_burrow_enemy" }){
			GameObject zombie = at(make(name), poolPos.x, poolPos.y, poolPos.z);
			if(name.Contains("fat")){
				zombie.AddComponent<ZombieFat>();
			} else if(name.Contains("burrow")){
				zombie.AddComponent<ZombieBurrowed>();
			} else {
				zombie.AddComponent<ZombieNormal>();
			}
			spriteAnimatorCollider(zombie);
			zombie.AddComponent<AudioSource>();
			// Only the burrowing zombie gets no dirt child.
			if(!name.Contains("burrow")){
				GameObject dirt = make("dirt", zombie);
				sprite(dirt);
				dirt.AddComponent<Animator>();
			}
			// The key is the path Resources.Load is called with, for example
			// Prefabs/zombie1_enemy.
			Engine.registerPrefab("Prefabs/" + name, zombie);
		}

		GameObject scrollObj = at(make("JutsuScrollObj"), poolPos.x, poolPos.y, poolPos.z);
		GameObject scroll = make("JutsuScroll", scrollObj);
		JutsuScroll scrollScript = scroll.AddComponent<JutsuScroll>();
		scrollScript.spriteFireScroll = new Sprite("spriteFireScroll");
		scrollScript.spriteWaterScroll = new Sprite("spriteWaterScroll");
		scrollScript.spriteIllusionScroll = new Sprite("spriteIllusionScroll");
		scrollScript.spriteLightningScroll = new Sprite("spriteLightningScroll");
		spriteAnimatorCollider(scroll);
		// The key starts with a lowercase j, unlike the object's name; only the key matters to
		// Resources.Load.
		Engine.registerPrefab("Prefabs/jutsuScrollObj", scrollObj);

		GameObject damageObj = at(make("DamageObj"), poolPos.x, poolPos.y, poolPos.z);
		GameObject damage = make("Damage", damageObj);
		text(damage);
		damage.AddComponent<Animator>();
		Engine.registerPrefab("Prefabs/DamageObj", damageObj);

		GameObject lightningStrike = at(make("LightningStrike"), poolPos.x, poolPos.y, poolPos.z);
		lightningStrike.AddComponent<Animator>();
		lightningStrike.AddComponent<AudioSource>();
		collider(lightningStrike);
		Engine.registerPrefab("Prefabs/LightningStrike", lightningStrike);
	}
}
