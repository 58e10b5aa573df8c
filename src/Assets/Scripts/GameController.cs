/*
 * Runs one game session in a Unity scene: Start looks up scene objects and wires the menu buttons,
 * and startDefaultGame or startTutorial leaves the menu. In a normal game, startDefaultGame
 * launches coroutines that borrow enemies and jutsu scrolls from PoolHandler and speed up play as
 * ScoreHandler's distance grows. The execution mode lives in a set of bool flags:
 * setGameExecutionMode clears them and raises one, getGameExecutionMode reads them in priority
 * order, and Time.timeScale is set to match. setGameOver raises gameOver, which ends the spawn
 * loops; spawnEnemyWaves then opens the game over menu and sets restartGame, after which a touch
 * or Space in Update calls resetGame to reload the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine.SocialPlatforms;

/* GameController.cs, accesible by MonoBehavior public variables and functions 
 * Manages the core game mechanism. This include things like spawning Objects to the game, 
 * initalizing pickups Jutsu Scroll, managing game execution mode variables and game difficulty.
 */
public class GameController : MonoBehaviour {
	/// <summary>
	/// Mode names returned by getGameExecutionMode and accepted by setGameExecutionMode; callers
	/// compare them with Equals, so any new mode needs a case in both methods.
	/// </summary>
	public const string EXECUTION_MENU = "menu_mode";
	public const string EXECUTION_NORMAL = "normal_exe";
	public const string EXECUTION_TUTORIAL = "tutorial_mode";
	public const string EXECUTION_PAUSE = "pause";
	public const string EXECUTION_GAMEOVER = "gameover";
	public const string EXECUTION_ULTRA_SLASH = "ultra_slash";
	public const string EXECUTION_SLOWMO = "slow_motion";
	public const string EXECUTION_POWER_DASH = "five_times_speed";

	/// <summary>
	/// Flags read by getGameExecutionMode; setGameExecutionMode clears all of them except gameOver
	/// and tripleSpeedMode before raising one.
	/// </summary>
	public bool menuMode = true;
	public bool tutorialMode = false;
	public bool pauseGame = false;
	public bool restartGame = false;


	public int hazardCount = 40 ; //how many hazard to spawn, this is to determine array size
	public float spawnWait = 0.5f;	//how long to wait before spawning enemies
	public float startWait = 1.0f;	//how long to wait before spawning start
	public float waveWait = 1.5f;	//how long to wait before spawning each wave
	public float chanceGroupEnemy = 0.3f; //spawning enemies in group
	/// <summary>
	/// Time scale used whenever no special mode applies; setSteadyIncreaseGameSpeed raises it and
	/// resetToCurrGamespeed falls back to it.
	/// </summary>
	public float currentGamespeed = 1.0f; //steady increase game speed

	public bool tiltMovementMode = false ;
	public bool slowMotionMode = false ;
	public bool powerDashMode = false;
	public bool specialMoveBoxMode = false;
	/// <summary>
	/// While true, Update forces Time.timeScale to 5 every frame, overriding any scale set
	/// elsewhere.
	/// </summary>
	public bool tripleSpeedMode = false ;
	private GameObject playerObj;
	private PlayerController playerCtrlScript;
	private PoolHandler poolHandler;
	private AdsHandler adsHandler;
	private Light sceneLighting;
	public GUITexture blackout;

	public UnityEngine.UI.Text centerText;
	public Animator centerTextAnim;
	public Vector3 spawnValues;
	public bool gameOver;

	//Scrolling x Layers
	private BackgroundScroll foreground1;
	private BackgroundScroll foreground2;
	private BackgroundScroll midground1;
	private BackgroundScroll background1;
	private BackgroundScroll background2;
	private BackgroundScroll background3;

	//Scroll Spawning rates
	private int obstacleSpawnChance = 20;
	private int obstacleSpawnLoc_x = -15;
	/// <summary>
	/// Paired with obstacleSpawnLoc_z by index, so both arrays must keep the same length.
	/// </summary>
	private float[]  obstacleSpawnLoc_y = new float[] {-0.5f, -4.0f};
	private float[]  obstacleSpawnLoc_z = new float[] {6.75f, 5.0f};

	//Scroll speeds
	public float scrollingSpeedMidground = 0.25f;
	public float scrollingSpeedForeground1 = 0.10f;
	public float scrollingSpeedForeground2 = 0.15f;
	public float scrollingSpeedBackground1 = 0.25f;
	public float scrollingSpeedBackground2 = 0.05f;
	public float scrollingSpeedBackground3 = 0.009f;
	public float scrollingSpeedBackground4 = 0.004f;

	//Enemies Spawning rate
	public int enemySpawnLoc_x = 13;
	/// <summary>
	/// Nine spawn lanes from top (0.0) to bottom (-4.0); enemySpawnLoc_z holds the matching depth
	/// for each lane, and code picks an index from the y array and uses it on both.
	/// </summary>
	public float[]  enemySpawnLoc_y = new float[] {0.0f, -0.5f, -1.0f, -1.5f, -2.0f, -2.5f, -3.0f, -3.5f, -4.0f};
	public float[]  enemySpawnLoc_z = new float[] {7.0f, 6.75f, 6.5f, 6.25f, 6.0f, 5.75f, 5.5f , 5.25f, 5.0f};

	//Pickups Jutsu Scroll
	private float jutsuScrollSpawnChance = 0.25f;
	private float jutsuScrollSpawnInterval = 5.0f;

	private UltraSlashHandler ultraSlashScript;
	private Animator scrollPauseAnimation;
	private GameObject warningBubbleGameObj;
	private Animator warningBubbleAnimator;
	private ScoreHandler scoreHandlerScript;
	private InitialSetup initialSetupScript;

	//Widgets
	public GameObject btnPauseObj;
	public Button btnPause;
	private AudioSource audioIntro;
	private AudioSource audioMainLoop;
	private AudioSource audioGameover;
	private AudioSource audioMenuSwoop;
	private GameObject menuPauseObj;
	private Button menuPauseBtnResume;
	private Button menuPauseBtnExit;
	private GameObject menuGameover;
	private Animator menuGameoverObjAnim;
	private Text scrollMenuTitle;
	private Button scrollStartGame;
	private Button scrollShop;

	private Shop shopScript;
	private GameObject scrollMainMenuObj;
	private Animator scrollMainMenuAnim;
	private GameObject menuCredits;
	private Animator menuCreditsAnim;
	private GameObject powerDashObj;
	private Animator powerDashActivateAnim;
	private Button powerDashActivateBtn;

	private GameObject log_roll ;
	private GameObject heroStatusBar;
	public Vector3 menuActivePos;
	public Vector3 menuIdlePos;

	public GameObject powerupWeapon;

	private static Dictionary<string, int> bp ;

	public static bool debugMode = false;
	/// <summary>
	/// Read once, when the class is first loaded, not each frame.
	/// </summary>
	public static float screenWidth = Screen.width;
	public static float screenHeight = Screen.height;
	public static int fontSize = 25;
	/// <summary>
	/// Serves both as the main music's target volume and as the fade rate per second in the
	/// audioFade coroutines.
	/// </summary>
	public const float audioMainVolumeUp = 0.05f;
	public const float audioMainVolumeDown = 0.01f;


	void Start () {
		Debug.Log ("Screen: " + screenWidth + "x" + screenHeight + " OS: " + Application.platform + "\tLoaded Lv: " + Application.loadedLevelName  + "Multi-touch: " + Input.multiTouchEnabled);

		// Objects are found by tag or name, so renaming or retagging any of them in the scene
		// makes the matching lookup below fail.
		playerObj = GameObject.FindGameObjectWithTag("Player");
		
		playerCtrlScript = playerObj.GetComponent<PlayerController>();
		poolHandler = GetComponent<PoolHandler>();
		ultraSlashScript = GameObject.Find ("hero_whole_sprite").GetComponent<UltraSlashHandler>();
		initialSetupScript = GetComponent<InitialSetup>(); 
		sceneLighting = GameObject.Find("Directional Light").GetComponent<Light>();
	

		warningBubbleGameObj = GameObject.Find("WarningBubble");
		log_roll = GameObject.Find("WoodLog");
		powerDashObj = GameObject.Find ("PowerDashActivateBtn");
		powerDashActivateBtn = powerDashObj.GetComponent<Button>();
		powerDashActivateAnim = powerDashObj.GetComponent<Animator>();
		menuPauseObj = GameObject.Find ("MenuPause");
		adsHandler = GetComponent<AdsHandler>();
		menuGameover = GameObject.Find ("MenuGameover");
		menuGameoverObjAnim = menuGameover.GetComponent<Animator>();
		scrollMenuTitle = menuGameover.transform.FindChild("Paper/Title").GetComponent<Text>();
		heroStatusBar = GameObject.Find("HeroStatusBar");
		// Fetched before being deactivated, because GameObject.Find cannot find inactive objects.
		btnPauseObj = GameObject.Find ("BtnPause");
		btnPause = btnPauseObj.GetComponent<Button>();
		btnPauseObj.SetActive(false);
		scrollMainMenuObj = GameObject.Find("ScrollMainMenu");
		scrollMainMenuAnim = scrollMainMenuObj.GetComponent<Animator>();
		scrollMainMenuAnim.SetBool("main_menu_open", true);
		scrollStartGame = GameObject.Find("BtnStart").GetComponent<Button>();
		shopScript = GameObject.Find ("MenuShop").GetComponent<Shop>();
		menuCredits = GameObject.Find ("MenuCredits");
		menuCreditsAnim = menuCredits.GetComponent<Animator>();
		
		scrollStartGame.onClick.AddListener(() => {
			startDefaultGame();
		});

		GameObject.Find("BtnExit").GetComponent<Button>().onClick.AddListener(() => {
			exitGame();
		});

		GameObject.Find("BtnShop").GetComponent<Button>().onClick.AddListener(() => {
			shopScript.openShopMenu();
		});

		btnPause.onClick.AddListener(() => {
			togglePauseGame();
		});

		GameObject.Find("BtnCredits").GetComponent<Button>().onClick.AddListener(() => {
			openMenuCredits();
		});

		menuCredits.transform.FindChild("BtnCancel").GetComponent<Button>().onClick.AddListener(() => {
			closeMenuCredits();
		});

		powerDashActivateBtn.onClick.AddListener(() => {
			activatePowerDash();
		});

		GameObject.Find("BtnTutorial").GetComponent<Button>().onClick.AddListener(() => {
			startTutorial();
		});
		
		audioIntro = GameObject.Find("AudioIntro").GetComponent<AudioSource>();
		audioMainLoop = GameObject.Find("AudioMain").GetComponent<AudioSource>();
		audioGameover = GameObject.Find("AudioGameoverNinja").GetComponent<AudioSource>();
		audioMenuSwoop = GameObject.Find("AudioScrollSwoop").GetComponent<AudioSource>();
		scoreHandlerScript = GameObject.Find ("ScoreUI").GetComponent<ScoreHandler>();
		powerupWeapon = GameObject.FindGameObjectWithTag("PowerupWeapon");
		centerTextAnim = GameObject.Find ("CenterText").GetComponent<Animator>();
		centerText = GameObject.Find ("CenterText").GetComponent<Text>();
		centerText.text = string.Empty;
		blackout = GameObject.FindGameObjectWithTag("BlackoutFilter").GetComponent<GUITexture>();
		blackout.enabled = false;

		// get the scrolling background gameobject 
		midground1 = GameObject.FindGameObjectWithTag("Midground1").GetComponent<BackgroundScroll>();
		background1 = GameObject.FindGameObjectWithTag("Background1").GetComponent<BackgroundScroll>();
		background2 = GameObject.FindGameObjectWithTag("Background2").GetComponent<BackgroundScroll>();
		background3 = GameObject.FindGameObjectWithTag("Background3").GetComponent<BackgroundScroll>();

		// The pause and game over menus start at the main menu's original position and slide
		// toward the origin.
		menuActivePos = new Vector3 (0, 0, 0);
		menuIdlePos = scrollMainMenuObj.transform.position;
	}

	void Update(){
		// determine whether to open the main menu scroll at the end of the game
		if(gameOver == true && restartGame == true){
			if((Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Space))){
				resetGame();
			}
		} else {
			// determines whether to show pause menu when player pressed "Esc"
			if (Input.GetKeyDown (KeyCode.Escape)) {
				togglePauseGame();
			}

			if(tripleSpeedMode == true){
				Time.timeScale = 5.0f;
			}
		}
	}

	/* countdown and spawn enemies at interval
	 */
	IEnumerator spawnEnemyWaves () {
		// Uses scaled time, so the 0.3 s and 2 s delays grow or shrink with Time.timeScale.
		yield return new WaitForSeconds(0.30f);		
		centerText.text = "Ready";
		centerTextAnim.SetTrigger("intro_start");
		yield return new WaitForSeconds(2.0f);		

		while(true){
			while(!gameOver){
				// The value passed is the lowest enemy type that can be rolled: with 4 only normal
				// zombies appear, with 3 one roll in seven gives a fat zombie, and from 500 m on 0
				// allows every type.
				if(scoreHandlerScript.distanceTravelled < 350) {
					spawnEnemyHandler(4);
				} else if (scoreHandlerScript.distanceTravelled < 500){
					spawnEnemyHandler(3);
				} else if (scoreHandlerScript.distanceTravelled < 800){
					spawnEnemyHandler(0);
				} else {
					spawnEnemyHandler(0);
				}
				
				
				yield return new WaitForSeconds(spawnWait);
			}
		
			// The inner loop only exits once gameOver is true, so this block always runs and the
			// break ends the coroutine.
			if(gameOver){
				// Slow motion at 0.3 makes the 0.5 s wait last about 1.7 real seconds.
				Time.timeScale = 0.3f;
				yield return new WaitForSeconds(0.5f);	
				Time.timeScale = 1.0f;
				yield return new WaitForSeconds(1);					
				openGameOverMenu();
				yield return new WaitForSeconds(0.5f);	
				restartGame = true;
				// The interstitial is requested in startDefaultGame and shown only here, after the
				// menu is up.
				adsHandler.showInterstitial();
				break;	
			}
		
		}
	}

	/// <summary>
	/// Rolls a lane and an enemy type from randomLowerBound to 9, since Random.Range with ints
	/// excludes its upper bound. With a bound of 0: 1 or 2 gives a burrowing zombie (2 in 10), 3 a
	/// fat zombie (1 in 10), and 0 or 4 to 9 a normal zombie (7 in 10). Each pooled enemy is then
	/// placed at the spawn x and put back into its enabled state.
	/// </summary>
	void spawnEnemyHandler(int randomLowerBound) {
		GameObject tempEnemy = null;
		 //randomize possible location to spawn
		int randomLocationIndex = UnityEngine.Random.Range(0, enemySpawnLoc_y.Length);

		// which enemies to spawn, higher to lower chances
		int spawnEnemyType = UnityEngine.Random.Range(randomLowerBound, 10);
		switch(spawnEnemyType){
			case 1: 
			case 2:
				tempEnemy = poolHandler.borrowZombieBurrow(new Vector3(enemySpawnLoc_x, enemySpawnLoc_y[randomLocationIndex], enemySpawnLoc_z[randomLocationIndex]));
				ZombieBurrowed zombieBurrowedScript = tempEnemy.GetComponent<ZombieBurrowed>();
				zombieBurrowedScript.setEnabledState();
				break;
			case 3:
				tempEnemy = poolHandler.borrowZombieFat(new Vector3(enemySpawnLoc_x, enemySpawnLoc_y[randomLocationIndex], enemySpawnLoc_z[randomLocationIndex]));
				ZombieFat zombieFatScript = tempEnemy.GetComponent<ZombieFat>();
				zombieFatScript.setEnabledState();
				break;
			default: 
				tempEnemy = poolHandler.borrowZombie1(new Vector3(enemySpawnLoc_x, enemySpawnLoc_y[randomLocationIndex], enemySpawnLoc_z[randomLocationIndex]));
				ZombieNormal zombieNormalScript = tempEnemy.GetComponent<ZombieNormal>();
				zombieNormalScript.setEnabledState();
				break;
		}
	}


	/// <summary>
	/// Tries one spawn before the first wait, and stops checking gameOver only between waits.
	/// </summary>
	IEnumerator spawnPowerupsInterval (float spawnInterval) {
		while (!gameOver) {
			spawnPowerupsHandler();
			yield return new WaitForSeconds (spawnInterval);
		}
	}

	/// <summary>
	/// Places the scroll one unit further right and one unit higher than the chosen enemy lane, and
	/// copes with an empty pool by logging instead of spawning.
	/// </summary>
	void spawnPowerupsHandler () {
		int checkAtLocIndex = UnityEngine.Random.Range(0, enemySpawnLoc_y.Length);
		if(UnityEngine.Random.value <= jutsuScrollSpawnChance){
			GameObject tempJutsuScroll = poolHandler.borrowJutsuScroll(new Vector3((enemySpawnLoc_x + 1), enemySpawnLoc_y[checkAtLocIndex] + 1, enemySpawnLoc_z[checkAtLocIndex]));
			if(tempJutsuScroll != null) {
				JutsuScroll tempJutsuScrollScript = tempJutsuScroll.GetComponentInChildren<JutsuScroll>();
				tempJutsuScrollScript.setEnabledState(-1);
			} else {
				Debug.LogWarning("All jutsu scroll objects used");
			}
		}
	}

	/// <summary>
	/// Idles in interval-long waits until distance passes 600 m. After that, each interval has a
	/// chanceGroupEnemy chance of borrowing a group for the top or bottom (0 or 1 from
	/// Random.Range) and setting every member running.
	/// </summary>
	IEnumerator spawnZombieGroup(float interval = 4){
		bool spawnTop;
		while(!gameOver){
			while(scoreHandlerScript.distanceTravelled <= 600){
				yield return new WaitForSeconds(interval);
			}
			while(!gameOver && scoreHandlerScript.distanceTravelled > 600){
				if(UnityEngine.Random.value <= chanceGroupEnemy){
					spawnTop = UnityEngine.Random.Range(0, 2) == 1 ? true : false;
					GameObject[] temp = poolHandler.borrowZombieGroup(spawnTop);
					foreach(GameObject gameObj in temp){
						gameObj.GetComponent<ZombieNormal>().setEnableStateRun(0);
					}
				}
				yield return new WaitForSeconds(interval);
			}
		}
	}

	/// <summary>
	/// Rolls 0 to 19 and spawns only on 1, a one in twenty chance per call; the log is a fresh
	/// Instantiate, not a pooled object, so it is destroyed after 5 seconds.
	/// </summary>
	void spawnObstacle(){
		int checkAtLocIndex = UnityEngine.Random.Range(0, obstacleSpawnLoc_z.Length);

		int spawnObstacleChance = UnityEngine.Random.Range(0, obstacleSpawnChance);
		if(spawnObstacleChance == 1) {
			GameObject tempObstacle = (GameObject)Instantiate (log_roll, new Vector3(obstacleSpawnLoc_x, obstacleSpawnLoc_y[checkAtLocIndex], obstacleSpawnLoc_z[checkAtLocIndex]), Quaternion.identity);
			// Destroy Game-Objects after x time
	        Destroy(tempObstacle, 5);
		}
	}

	/// <summary>
	/// Walks the lanes from top to bottom and returns the first lane at or below the player's y.
	/// With the player at y -1.2, lanes 0.0, -0.5 and -1.0 are above it, so the result is (13,
	/// -1.5, 6.25). The bottom lane is returned only when the player is below -4.0.
	/// </summary>
	public Vector3 getPosToSpawnGroupEnemy(){
		for(int i = 0 ; i < enemySpawnLoc_y.Length; i++){
			if(playerObj.transform.position.y >= enemySpawnLoc_y[i]){
				return new Vector3(enemySpawnLoc_x, enemySpawnLoc_y[i], enemySpawnLoc_z[i]);
			}
		}

		return new Vector3(enemySpawnLoc_x, enemySpawnLoc_y[enemySpawnLoc_y.Length-1], enemySpawnLoc_z[enemySpawnLoc_y.Length-1]);
	}


	/* toggle pauseGame game when in main program mode (menu_mode, pauseGame, gameover, normal, etc...)
	 */
	public void togglePauseGame(){
		// Pausing is refused in the menu, after game over and during a power dash, but unpausing
		// only needs pauseGame to be true.
		if(pauseGame == false && menuMode == false && gameOver == false && powerDashMode == false) {
			pauseGame = true;		
			StartCoroutine(openScrollPause());
			audioMenuSwoop.Play();	
			audioMainLoop.volume = audioMainVolumeDown;
			// Zero time scale freezes play but still lets openScrollPause advance, since it yields
			// null once per frame.
			Time.timeScale = 0.0f;
		} else if(pauseGame == true) {
			pauseGame = false;
			audioMainLoop.volume = audioMainVolumeUp;		
			StartCoroutine(hideScrollPause());
			// Runs after pauseGame is cleared, so getGameExecutionMode reports the mode underneath
			// and slow motion or ultra slash speed is restored instead of the base speed.
			resetToCurrGamespeed();
		}
	}

	// set slow motion effect
	public void setSlowMotionMode () {
		setGameExecutionMode(EXECUTION_SLOWMO);
		// Set after the mode change so it is not overwritten; the same pattern holds in the two
		// setters below.
		Time.timeScale = 0.1f;
	}

	// set triple speed mode
	public void setTripleSpeedMode () {
		setGameExecutionMode(EXECUTION_ULTRA_SLASH);
		Time.timeScale = 3.5f;
	}

	// set power dash mode
	public void setPowerDashMode () {
		setGameExecutionMode(EXECUTION_POWER_DASH);
		Time.timeScale = 20f;
	}

	// reset steady increase game speed
	public void resetToCurrGamespeed() {
		// Modes other than slow motion and ultra slash, including normal and power dash, get
		// currentGamespeed.
		if(getGameExecutionMode().Equals(EXECUTION_SLOWMO)){
			setSlowMotionMode();
		} else if(getGameExecutionMode().Equals(EXECUTION_ULTRA_SLASH)){
			setTripleSpeedMode();
		} else {
			Time.timeScale = currentGamespeed;	
		}
	}

	// steady increase game speed 
	public void setSteadyIncreaseGameSpeed(float newSpeed) {
		// The new speed is always stored, but it is applied at once only in normal or pause mode;
		// otherwise it takes effect the next time resetToCurrGamespeed reaches its default branch.
		currentGamespeed = newSpeed;
		if(getGameExecutionMode().Equals(EXECUTION_NORMAL) || getGameExecutionMode().Equals(EXECUTION_PAUSE)){
			Time.timeScale = currentGamespeed;
		}
	}

	// set the gameover, stop the scroll and play the game over calculation
	public void setGameOver () {
		// Each of the four scroll layers gets the same time stamp before gameOver is raised.
		midground1.scrollTime = Time.time;
		background1.scrollTime = Time.time;
		background2.scrollTime = Time.time;
		background3.scrollTime = Time.time;

		gameOver = true;
		audioGameover.Play();
		// Lowers rather than stops the main loop, leaving it at about audioMainVolumeDown under
		// the game over sound.
		StartCoroutine (audioFadeLower(audioMainLoop));
	}

	// get current gam execution state
	public string getGameExecutionMode () {
		// Order sets priority when several flags are true: pause beats game over, which beats slow
		// motion, power dash, ultra slash, menu and tutorial, with normal as the fallback.
		if(pauseGame == true) {
			return EXECUTION_PAUSE;
		} else if(gameOver == true) {
			return EXECUTION_GAMEOVER;
		} else if (slowMotionMode == true) {
			return EXECUTION_SLOWMO;
		} else if (powerDashMode == true) {
			return EXECUTION_POWER_DASH;
		} else  if (ultraSlashScript.ultraSlashFlag == true){
			return EXECUTION_ULTRA_SLASH;
		} else if (menuMode == true){
			return EXECUTION_MENU;
		} else if(tutorialMode == true){
			return EXECUTION_TUTORIAL;
		} else {
			return EXECUTION_NORMAL;
		}
	}

	public void setGameExecutionMode (string newExecutionMode) {
		// gameOver is not in this chain, so changing mode never clears it; EXECUTION_NORMAL falls
		// to the default case and leaves every flag false.
		menuMode = restartGame = pauseGame = tiltMovementMode = slowMotionMode = powerDashMode = specialMoveBoxMode = ultraSlashScript.ultraSlashFlag = tutorialMode = false;
		switch(newExecutionMode) {
			case EXECUTION_MENU:
				menuMode = true;
				break;
			case EXECUTION_PAUSE:
				pauseGame = true;

				break;
			case EXECUTION_GAMEOVER:
				gameOver = true;
				break;
			case EXECUTION_SLOWMO:
				slowMotionMode = true;
				break;
			case EXECUTION_ULTRA_SLASH:
				ultraSlashScript.ultraSlashFlag = true;
				break;
			case EXECUTION_POWER_DASH:
				powerDashMode = true;
				break;
			case EXECUTION_TUTORIAL:
				tutorialMode = true;
				break;
			default: 
				break;
				
		}
	}

	// dim the lighting effect, used by weapon powerup effects
	public void lightingDim () {
		sceneLighting.color = new Color (0.5f, 0.5f, 0.5f);
	}

	// stop lighting from dimming
	public void lightingUnDim () {
		sceneLighting.color = new Color(1.0f, 1.0f, 1.0f);
	}

	// increase gamespeed at a certain frame rate
	public IEnumerator increaseGamespeedInterval(float interval = 30){
		// Waits in 3 second steps until distance passes 1000 m, then adds 0.1 to the game speed
		// each interval and ends once the speed is above 2.0; from 1.0 that takes about ten steps.
		while(!gameOver)
		{
			while(scoreHandlerScript.distanceTravelled <= 1000){
				yield return new WaitForSeconds(3);
			}
			while(scoreHandlerScript.distanceTravelled > 1000){
				if(currentGamespeed <= 2.0f){
					setSteadyIncreaseGameSpeed(currentGamespeed + 0.1f);
					yield return new WaitForSeconds(interval);					
				} else {
					yield break;
				}
			}
		}
	}

	// increase the spawning rate at a certain frame rate
	public IEnumerator increaseSpawningRate(float interval = 20){
		// After 400 m, spawnWait drops by 0.05 each interval, from 0.5 through 0.45, 0.40 and so
		// on, and the coroutine ends once it falls below 0.30.
		while(!gameOver)
		{
			while(scoreHandlerScript.distanceTravelled <= 400){
				yield return new WaitForSeconds(3);
			}
			while(scoreHandlerScript.distanceTravelled > 400){
				if(spawnWait >= 0.30f){
					spawnWait -= 0.05f;
					yield return new WaitForSeconds(interval);	
				} else {
					yield break;
				}
			}
		}
	}
	
	// open the pause menu
	IEnumerator openScrollPause () {
		// Moves one world unit down per frame until at or below the origin's height, and stops
		// early if the game is unpaused meanwhile.
		menuPauseObj.transform.position = menuIdlePos;
		while(pauseGame && menuPauseObj.transform.position.y > menuActivePos.y){
			menuPauseObj.transform.Translate(Vector3.down);
			yield return null;
		}
	}

	// close the pause menu
	IEnumerator hideScrollPause () {
		// Mirror of openScrollPause, stopping if the game is paused again.
		while(!pauseGame && menuPauseObj.transform.position.y < menuIdlePos.y){
			menuPauseObj.transform.Translate(Vector3.up);
			yield return null;
		}
	}

	// open and update the game over menu with game over details
	public void openGameOverMenu() {
		menuGameover.transform.position = menuIdlePos;
		audioMenuSwoop.Play();	
		menuGameoverObjAnim.SetBool ("main_menu_open", true);
		// Distance is shown with no decimals plus an "m" suffix.
		menuGameover.transform.FindChild("Paper/TopDistance/score").GetComponent<Text> ().text = scoreHandlerScript.distanceTravelled.ToString("f0") + "m";
		menuGameover.transform.FindChild("Paper/TopKills/score").GetComponent<Text> ().text = scoreHandlerScript.getTotalZombieKilled().ToString();
		menuGameover.transform.FindChild("Paper/TopJutsuCollected/score").GetComponent<Text> ().text = scoreHandlerScript.scrollCollected.ToString();
		menuGameover.transform.FindChild("Paper/CoinsCollected/score").GetComponent<Text> ().text = scoreHandlerScript.getTotalGoldEarned().ToString();
		menuGameover.transform.FindChild("Paper/Overall/score").GetComponent<Text> ().text = scoreHandlerScript.getTotalScore().ToString();
		// Called after the labels are filled, so the menu shows this run's values.
		scoreHandlerScript.checkAndWriteHighestScores();

	}

	// open the credit object panel
	public void openMenuCredits () {
		// Credits and main menu share the same "main_menu_open" animator bool, so opening one
		// closes the other.
		scrollMainMenuAnim.SetBool("main_menu_open", false);
		menuCreditsAnim.SetBool("main_menu_open", true); 
		audioMenuSwoop.Play();		
	}

	// close the credit object panel
	public void closeMenuCredits () {
		menuCreditsAnim.SetBool("main_menu_open", false);
		scrollMainMenuAnim.SetBool("main_menu_open", true); 
		audioMenuSwoop.Play();		
	}

	// quit the game
	public void exitGame () {
		Debug.LogWarning("Exiting game");
		Application.Quit();
	}


	public IEnumerator audioFadeIn(AudioSource audio)
	{
		// Volume rises by audioMainVolumeDown per second of scaled time, so going from 0 to 0.05
		// takes about 5 seconds and stalls while Time.timeScale is 0.
		audio.volume = 0.0f;
		audio.Play();
		while(audio.volume < audioMainVolumeUp) 
		{
			audio.volume += audioMainVolumeDown * Time.deltaTime;
			yield return null;
		} 
	}
	
	public IEnumerator audioFadeOut(AudioSource audio)
	{
		// Stops the source only once its volume reaches zero.
		while(audio.volume > 0.0f)
		{
			audio.volume -= audioMainVolumeDown*Time.deltaTime;
			yield return null;
		}
		audio.Stop();
	}
	
	public IEnumerator audioFadeLower(AudioSource audio)
	{
		// Leaves the source playing at about audioMainVolumeDown; from 0.05 this takes about 4
		// seconds.
		while(audio.volume > audioMainVolumeDown)
		{
			audio.volume -= audioMainVolumeDown*Time.deltaTime;
			yield return null;
		}
	}
	
	public IEnumerator audioFadeHigher(AudioSource audio)
	{
		while(audio.volume < audioMainVolumeUp)
		{
			audio.volume += audioMainVolumeDown*Time.deltaTime;
			yield return null;
		}
	}


	// wait for the frame loop to ready the show power dash button
	public IEnumerator showPowerDashBtn(float seconds){
		// With the 4 seconds used by startDefaultGame, the button is open from 1 s to 5 s after
		// the start, before destroyUnuseObj removes it at 7 s.
		yield return new WaitForSeconds(1);		
		powerDashActivateAnim.SetBool("main_menu_open", true);
		yield return new WaitForSeconds(seconds);		
		powerDashActivateAnim.SetBool("main_menu_open", false);
	}

	// spend one power dash and save the remaining count
	public void activatePowerDash(){
		SavedGame savedGame = initialSetupScript.getSavedGame();
		// Only a normal-mode game with at least one dash left can spend one.
		if(savedGame.dash1000Count <= 0 || !getGameExecutionMode().Equals(EXECUTION_NORMAL)) {
			return;
		}
		// The count is decremented before the save is written, so the file records the spent dash.
		savedGame.dash1000Count--;
		StartCoroutine(playerCtrlScript.activatePowerDash(100f));
		FileHandler.writeJsonSaveFile (savedGame);
	}

	
	// align the sphere collider on top of ninja for obstacle and jutsu scroll collection
	public void alignGameobjects () {
		GameObject collisionControl = GameObject.Find("CollisionControl");
		// Only x comes from the screen-to-world conversion; Screen.width/7 is integer division, so
		// a 1050 px screen gives a point 150 px left of the screen edge.
		Vector3 ninjaPos = Camera.main.ScreenToWorldPoint(new Vector2(-Screen.width/7, 0));

		ninjaPos.y = collisionControl.transform.position.y;
		ninjaPos.z = collisionControl.transform.position.z;
		collisionControl.transform.position = ninjaPos;
	}

	// main menu around the gameplay sequence will not be needed anymore, so destroy these objects 
	// in the level to save some on memory and CPU
	private void destroyUnuseObj () {
		// The main menu scroll was told to close just before this, and its removal waits 1.5 s;
		// the power dash object waits 7 s, past the 5 s showPowerDashBtn needs.
		shopScript.destroyObject();
		Destroy(menuCredits, 1.5f);
		Destroy(powerDashObj, 7f);
		Destroy(scrollMainMenuObj, 1.5f);
	}
	
	// the same as above method but for tutorial mode
	private void destroyUnuseTutorialObj () {
		gameObject.GetComponent<TutorialHandler>().destroyObject();
	}

	// reset the game and restart a new game session, NO DESTROY POOLS
	public void resetGame() {
		// Time.timeScale is global and survives a level load, so it is reset to 1 here before the
		// scene reloads.
		menuGameoverObjAnim.SetBool ("main_menu_open", false);
		gameOver = false;
		scoreHandlerScript.resetScore();
		playerCtrlScript.setBubbleShieldDestroy();
		playerCtrlScript.resetAllAnimatorFlags();
		Time.timeScale = 1f;
		adsHandler.destroyBanner();
		Application.LoadLevel(Application.loadedLevel);		
	}

	// start a new game session 
	public void startDefaultGame () {
		// setGameExecutionMode(EXECUTION_NORMAL) clears menuMode, which togglePauseGame and
		// activatePowerDash need before they do anything.
		destroyUnuseTutorialObj ();
		playerObj.transform.position = playerCtrlScript.heroDefaultPos;
		audioMenuSwoop.Play();
		scrollMainMenuAnim.SetBool("main_menu_open", false);
		destroyUnuseObj ();
		setGameExecutionMode (EXECUTION_NORMAL);
		heroStatusBar.SetActive(true);
		btnPauseObj.SetActive(true);
		StartCoroutine (audioFadeOut(audioIntro));
		StartCoroutine (audioFadeIn(audioMainLoop));
		scoreHandlerScript.setBestScoreMenuDisplay(false);
		// These listeners are added on each call; resetGame reloads the level, so each loaded
		// scene normally calls this once.
		menuPauseObj.transform.Find("BtnResume").GetComponent<Button>().onClick.AddListener(() => {
			togglePauseGame();
		});

		menuPauseObj.transform.Find("BtnExit").GetComponent<Button>().onClick.AddListener(() => {
			resetGame();
		});

		alignGameobjects();
		float dashCount = initialSetupScript.getSavedGame().dash1000Count;
		if(dashCount > 0) {
			StartCoroutine(showPowerDashBtn(4f));
			powerDashObj.GetComponentInChildren<Text>().text = "x" + dashCount;
		}
		
		// The spawning coroutines start after the player settings, and each of them runs until
		// gameOver.
		playerCtrlScript.initializeSettings();
		StartCoroutine (spawnEnemyWaves());
		StartCoroutine(increaseSpawningRate(20));
		StartCoroutine(increaseGamespeedInterval(30));
		StartCoroutine(spawnPowerupsInterval(jutsuScrollSpawnInterval));
		StartCoroutine(spawnZombieGroup());
		adsHandler.RequestInterstitial();
	}

	// start tutorial mode
	public void startTutorial() {
		// Unlike startDefaultGame, this neither shows the pause button nor starts any spawn or
		// speed coroutine; it hands control to TutorialHandler, and the power dash object is
		// destroyed without being shown.
		playerObj.transform.position = playerCtrlScript.heroDefaultPos;
		audioMenuSwoop.Play();
		scrollMainMenuAnim.SetBool("main_menu_open", false);
		destroyUnuseObj ();
		setGameExecutionMode (EXECUTION_NORMAL);
		heroStatusBar.SetActive(true);
		StartCoroutine (audioFadeOut(audioIntro));
		StartCoroutine (audioFadeIn(audioMainLoop));
		scoreHandlerScript.setBestScoreMenuDisplay(false);
		alignGameobjects();
		playerCtrlScript.initializeSettings();
		gameObject.GetComponent<TutorialHandler>().startTutorial();

	}
}
