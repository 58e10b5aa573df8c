/*
 * Runs the step-by-step touch tutorial: startTutorial shows the tutorial panel, switches the game
 * into "tutorial_mode" and starts the first step coroutine. Each step coroutine watches input or
 * game state, sets its entry in tutorialFlags, waits a few seconds and then starts the next step,
 * so the steps always run in order: move, attack, kill a zombie, collect and cast a scroll, fill
 * energy, use the ultra. Update reads those same flags to unlock joystick movement and slashing
 * during free play. The last step ends by calling gameCtrl.resetGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour {
	private GameController gameCtrl;
	private MovementController movementCtrl;
	private GameObject joystickTop;
	private GameObject joystickBackground;

	private PlayerController playerCtrl;
	private PoolHandler poolHandler;
	private ScoreHandler scoreHandlerScript;

	private GameObject tutorialBtnExitObj;
	private Image tutorialBtnExitImage;
	private Text tutorialBtnExitText;

	private GameObject tutorialTextObj;
	private Image tutorialPaperImage;
	private Image tutorialHolderImage;
	private Text tutorialText;

	private string currGameExecutionMode;

	/// <summary>
	/// Progress flags shared between the step coroutines and Update; the steps set indices 0
	/// through 7.
	/// </summary>
	private bool[] tutorialFlags = new bool[10];
	private string text1 = "<color=blue>Touch screen</color> on the <color=red>left side</color> of screen to display joystick";
	private string text2 = "<color=blue>Touch and swipe</color> on the <color=red>left side</color> of screen to move up and down";
	private string text3 = "<color=blue>Tap</color> on the <color=red>right side of screen</color> to perform attack";
	private string text4 = "Kill zombies to gain <color=cyan>energies</color>, <color=purple>points</color>, <color=orange>golds</color> and sometime <color=red>powerups</color> or regain <color=green>health</color> back";
	private string text5 = "Collect <color=green>Ninja Scrolls</color> to perform <color=red>special ninjutsu techniques</color>";
	private string text6 = "Cast <color=green>Special Ninjutsu Techniques</color> by <color=blue>tapping bottom right</color> scroll icon" ;
	private string text7 = "Each scroll color will have different <color=red>special ninjutsu techniques</color>";
	private string text8 = "Eliminate the following zombies and avoid touching them." +
		"\nPay attention to your <color=green>health</color> at <color=blue>upper left screen</color> You will <color=red>die</color> if your <color=green>health</color> reaches <color=red>zero</color>!";
	private string text9 = "Notice that your <color=cyan>energy bar</color> at <color=blue>upper left screen</color> is maxed out, "+
		"<color=blue>tap</color> on the <color=red>upper left bar</color> to activate hero's <color=green>Ultra Slashes</color>";
	private string text10 = "<color=green>Congratulation!!</color> You are now ready to go out there for some real actions!!!";


	void Start () {
		// The tutorial objects are looked up by name and tag, so these scene objects must exist
		// when Start runs.
		tutorialTextObj = GameObject.Find ("TutorialText");
		tutorialPaperImage = tutorialTextObj.GetComponent<Image> ();
		tutorialHolderImage = tutorialTextObj.transform.Find ("ScrollHolder").GetComponent<Image> ();
		tutorialText = tutorialTextObj.GetComponentInChildren<Text> ();
		tutorialText.text = text1;


		gameCtrl = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		joystickTop = GameObject.Find ("JoystickTop");
		joystickBackground = GameObject.Find ("Joystick");

		movementCtrl = joystickBackground.GetComponent<MovementController> ();
		playerCtrl = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		poolHandler = GameObject.FindGameObjectWithTag ("GameController").GetComponent<PoolHandler>();
		scoreHandlerScript = GameObject.Find ("ScoreUI").GetComponent<ScoreHandler> ();

		tutorialBtnExitObj = GameObject.Find ("TutorialBtnExit");
		tutorialBtnExitImage = tutorialBtnExitObj.GetComponent<Image> ();
		tutorialBtnExitText = tutorialBtnExitObj.transform.Find ("Text").GetComponent<Text> ();
	}

	void Update () {
		currGameExecutionMode = gameCtrl.getGameExecutionMode ();

		switch (currGameExecutionMode) {
		case "tutorial_mode":
			// Free joystick and attack input is handled here only after the movement step has set
			// flag 1; tutorialMoving handles the joystick before that.
			if (Input.touchCount > 0 && tutorialFlags[1]) {
				foreach (Touch touch in Input.touches) {
					// Touches on the left third drive the joystick, while taps on the right half
					// slash. Touches between one third and one half of the screen width do
					// nothing.
					if (touch.position.x < Screen.width / 3) {
						switch (touch.phase) {
						case TouchPhase.Began:
							movementCtrl.heroTiltInitialPos = Camera.main.ScreenToWorldPoint (touch.position);
							// The joystick is placed at a fixed z, and its knob is offset 0.01 in
							// z so the two sprites never share the same depth.
							movementCtrl.heroTiltInitialPos.z = -2;
							joystickBackground.transform.position = movementCtrl.heroTiltInitialPos;
							joystickTop.transform.position = new Vector3 (movementCtrl.heroTiltInitialPos.x, movementCtrl.heroTiltInitialPos.y, movementCtrl.heroTiltInitialPos.z - 0.01f);
							joystickBackground.GetComponent<SpriteRenderer>().enabled = true;
							joystickTop.GetComponent<SpriteRenderer>().enabled = true;
							break;
						case TouchPhase.Canceled:
						case TouchPhase.Ended:
							joystickBackground.GetComponent<SpriteRenderer>().enabled = false;
							joystickTop.GetComponent<SpriteRenderer>().enabled = false;
							break;
						// Moved and Stationary touches steer the hero through the movement
						// controller.
						default:
							movementCtrl.joystickMovementHandler(touch);
							break;
						}
					} else if (touch.position.x > Screen.width / 2 && tutorialFlags[2]) {
						playerCtrl.executeSwordSlash();
						// Leaves the foreach, so at most one slash fires per frame even with
						// several right-side touches.
						break;
					}
				}
			}
			break;
		default:
			break;
		}
	}

	public void startTutorial() {
		tutorialPaperImage.enabled = true;
		tutorialHolderImage.enabled = true;
		tutorialText.enabled = true;
		tutorialBtnExitImage.enabled = true;
		tutorialBtnExitText.enabled = true;
		// The execution mode is what lets Update handle tutorial input.
		gameCtrl.setGameExecutionMode ("tutorial_mode");
		StartCoroutine (tutorialMoving ());
		tutorialBtnExitObj.GetComponent<Button> ().onClick.AddListener (() => { gameCtrl.resetGame();	});
	}

	public void endTutorial() {
		tutorialPaperImage.enabled = false;
		tutorialHolderImage.enabled = false;
		tutorialText.enabled = false;
		tutorialBtnExitImage.enabled = false;
		tutorialBtnExitText.enabled = false;
	}
		
	/// <summary>
	/// The first step waits until a left-third touch goes past its Began phase, which means the
	/// player has actually dragged the joystick. A Began touch shows the joystick and swaps in the
	/// swipe hint; ending or cancelling the touch hides it again.
	/// </summary>
	IEnumerator tutorialMoving() {
		while (!tutorialFlags[1]) {
			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					if (touch.position.x < Screen.width / 3) {
						switch (touch.phase) {
						case TouchPhase.Began:
							movementCtrl.heroTiltInitialPos = Camera.main.ScreenToWorldPoint (touch.position);
							movementCtrl.heroTiltInitialPos.z = -2;
							joystickBackground.transform.position = movementCtrl.heroTiltInitialPos;
							joystickTop.transform.position = new Vector3 (movementCtrl.heroTiltInitialPos.x, movementCtrl.heroTiltInitialPos.y, movementCtrl.heroTiltInitialPos.z - 0.01f);
							joystickBackground.GetComponent<SpriteRenderer>().enabled = true;
							joystickTop.GetComponent<SpriteRenderer>().enabled = true;
							tutorialFlags [0] = true;
							tutorialText.text = text2;
							continue;
						case TouchPhase.Canceled:
						case TouchPhase.Ended:
							joystickBackground.GetComponent<SpriteRenderer>().enabled = false;
							joystickTop.GetComponent<SpriteRenderer>().enabled = false;
							continue;
						}
						// Only Moved or Stationary touches reach this point, because the other two
						// phases continue to the next touch.
						movementCtrl.joystickMovementHandler(touch);
						tutorialFlags [1] = true;
						yield return new WaitForSeconds(3.0f);
						StartCoroutine (tutorialAttack());
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Counts taps that begin on the right half and starts the kill step on the third tap, for
	/// example tap 1, then 2, then 3 sets flag 2.
	/// </summary>
	IEnumerator tutorialAttack() {
		short attackCounter = 0;
		while(!tutorialFlags[2])
		{
			tutorialText.text = text3;
			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					if (touch.position.x > Screen.width / 2 && touch.phase == TouchPhase.Began) {
						playerCtrl.executeSwordSlash ();
						attackCounter++;

						if (attackCounter >= 3) {
							tutorialFlags [2] = true;
							yield return new WaitForSeconds(3.0f);
							StartCoroutine(tutorialKillZombie());
						}
						// Only the first matching touch in a frame is counted.
						break;
					}
				}
			}
			yield return null;
		}
	}

	IEnumerator tutorialKillZombie() {
		// Energy is cleared so that any later rise shows that a zombie was killed.
		playerCtrl.mpSlider.value = 0;
		tutorialText.text = text4;

		// Every 4 seconds this refills health and spawns a zombie at spawn slot 3, until energy
		// rises above 0.
		while (!tutorialFlags [3]) {
			playerCtrl.hpSlider.value = playerCtrl.maxHp;
			GameObject zombieClone = poolHandler.borrowZombie1 (new Vector3 (gameCtrl.enemySpawnLoc_x, gameCtrl.enemySpawnLoc_y[3], gameCtrl.enemySpawnLoc_z[3]));
			ZombieNormal zombieNormalScript = zombieClone.GetComponent<ZombieNormal> ();
			zombieNormalScript.setEnabledState ();
			yield return new WaitForSeconds(4.0f);

			if (playerCtrl.mpSlider.value > 0) {
				tutorialFlags [3] = true;
				yield return new WaitForSeconds(3.0f);
				StartCoroutine(tutorialNinjutsu());
			}
		}
	}

	IEnumerator tutorialNinjutsu() {
		tutorialText.text = text5;

		// A scroll is placed one unit right of and above spawn slot 2 every 12 seconds, until the
		// score handler reports at least one collected scroll.
		while (!tutorialFlags [4]) {
			GameObject jutsuScrollObj = poolHandler.borrowJutsuScroll (new Vector3 (gameCtrl.enemySpawnLoc_x+1, gameCtrl.enemySpawnLoc_y[2]+1, gameCtrl.enemySpawnLoc_z[2]));
			jutsuScrollObj.GetComponentInChildren<JutsuScroll> ().setEnabledState (0);
			yield return new WaitForSeconds (12.0f);

			if (scoreHandlerScript.scrollCollected > 0) {
				tutorialFlags [4] = true;
			}
		}

		tutorialText.text = text6;
		while (!tutorialFlags [5]) {
			// Casting is detected as any touch while the first jutsu slot's image is hidden, which
			// is taken to mean the collected scroll has been used.
			if (Input.touchCount > 0 && !playerCtrl.jutsuBtnSlotList[0].image.enabled){
				tutorialFlags [5] = true;
				tutorialText.text = text7;
				yield return new WaitForSeconds(3.0f);
				StartCoroutine(tutorialUltraSlash());
			}
			yield return null;
		}
	}

	IEnumerator tutorialUltraSlash() {
		// Energy starts one point below the maximum, so a single kill reward can fill the bar.
		playerCtrl.mpSlider.value = playerCtrl.maxMp-1;
		tutorialText.text = text8;
		int indexLoc = 0;
		GameObject zombieClone;

		while (!tutorialFlags [6]) {
			// Random.Range with ints excludes the upper bound, so indexLoc stays within
			// enemySpawnLoc_y. The same index is also used for enemySpawnLoc_z.
			indexLoc = Random.Range(0, gameCtrl.enemySpawnLoc_y.Length);
			playerCtrl.hpSlider.value = playerCtrl.maxHp;
			zombieClone = poolHandler.borrowZombie1 (new Vector3 (gameCtrl.enemySpawnLoc_x, gameCtrl.enemySpawnLoc_y[indexLoc], gameCtrl.enemySpawnLoc_z[indexLoc]));
			ZombieNormal zombieNormalScript = zombieClone.GetComponent<ZombieNormal> ();
			zombieNormalScript.setEnabledState ();

			indexLoc = Random.Range(0, gameCtrl.enemySpawnLoc_y.Length);
			GameObject jutsuScrollObj = poolHandler.borrowJutsuScroll (new Vector3 (gameCtrl.enemySpawnLoc_x+1, gameCtrl.enemySpawnLoc_y[indexLoc]+1, gameCtrl.enemySpawnLoc_z[indexLoc]));
			if (jutsuScrollObj != null) {
				jutsuScrollObj.GetComponentInChildren<JutsuScroll> ().setEnabledState (-1);
			} else {
				Debug.LogWarning ("All jutsu scroll objects used");
			}
			yield return new WaitForSeconds (2.0f);

			// A full energy bar ends the first phase and shows the ultra hint.
			if(playerCtrl.mpSlider.value >= playerCtrl.maxMp) {
				tutorialFlags [6] = true;
			}
			yield return null;
		}

		tutorialText.text = text9;
		while (!tutorialFlags [7]) {
			indexLoc = Random.Range(0, gameCtrl.enemySpawnLoc_y.Length);
			playerCtrl.hpSlider.value = playerCtrl.maxHp;
			zombieClone = poolHandler.borrowZombie1 (new Vector3 (gameCtrl.enemySpawnLoc_x, gameCtrl.enemySpawnLoc_y[indexLoc], gameCtrl.enemySpawnLoc_z[indexLoc]));
			ZombieNormal zombieNormalScript = zombieClone.GetComponent<ZombieNormal> ();
			zombieNormalScript.setEnabledState ();

			indexLoc = Random.Range(0, gameCtrl.enemySpawnLoc_y.Length);
			GameObject jutsuScrollObj = poolHandler.borrowJutsuScroll (new Vector3 (gameCtrl.enemySpawnLoc_x+1, gameCtrl.enemySpawnLoc_y[indexLoc]+1, gameCtrl.enemySpawnLoc_z[indexLoc]));
			if (jutsuScrollObj != null) {
				jutsuScrollObj.GetComponentInChildren<JutsuScroll> ().setEnabledState (-1);
			} else {
				Debug.LogWarning ("All jutsu scroll objects used");
			}
			yield return new WaitForSeconds (2.0f);

			// Energy at or below half of the maximum is taken to mean that the ultra was used. The
			// step then waits 17.5 seconds, shows the final message for 5 seconds, and finishes.
			if(playerCtrl.mpSlider.value <= playerCtrl.maxMp/2) {
				yield return new WaitForSeconds (17.5f);
				tutorialText.text = text10;
				yield return new WaitForSeconds (5.0f);
				tutorialFlags [7] = true;
			}
			yield return null;
		}

		gameCtrl.resetGame ();
	}
		

	/// <summary>
	/// Removes the exit button and the tutorial text object from the scene.
	/// </summary>
	public void destroyObject() {
		Destroy (tutorialBtnExitObj);
		Destroy (tutorialTextObj);
	}
}
