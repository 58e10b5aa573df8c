/*
 * Manages the equipped weapon's special attack button. After Start has cached the UI and player
 * references, initialize checks the equipped weapon's name and wires the button either to the
 * laser cast or to the lightning cast. It destroys the effect object that is not needed, or
 * removes the button and the slider if the weapon has no special. A cast only runs in "normal_exe"
 * mode while weaponSpecialLock is clear. The cast sets the lock and disables the button, and
 * setBtnCooldownHighlight releases both once its slider has counted down. Zombies call
 * setLaserDeath when the laser hits them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class WeaponSpecialHandler : MonoBehaviour {
	private const string lightningSwingAnimName = "left_hand_slash_lightning";
	private GameController gameCtrlScript;
	private GameObject playerObj;
	private PlayerController playerCtrlScript;
	private InitialSetup initialSetupScript;
	private GameObject activeWeapon;
	private Animator activeWeaponAnim;

	private GameObject weaponSpecialObj;
	public bool weaponSpecialLock;
	private Slider cdSlider;

	private GameObject laserSlashObj;
	private Animator laserSlashAnim;
	private AudioSource laserSlashAudio;
	private SpriteRenderer laserSlashSprite;
	private BoxCollider2D laserSlashCollider;
	private float laserSwordCd = 2.5f;

	private GameObject lightningStrikeObj;
	private Animator lightningStrikeAnim;
	private AudioSource lightningStrikeAudio;
	private float lightningSwordCd = 3.5f;

	private Image weaponSpecialAttackImage;
	private Button weaponSpecialBtn;


	// Use this for initialization
	void Start () {
		initialSetupScript = GameObject.FindGameObjectWithTag ("GameController").GetComponent<InitialSetup> ();
		gameCtrlScript = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();

		weaponSpecialAttackImage = transform.GetComponent <Image>();
		weaponSpecialBtn = transform.Find ("Button").GetComponent<Button>();

		playerObj = GameObject.FindGameObjectWithTag ("Player");
		playerCtrlScript = playerObj.GetComponent<PlayerController> ();
		cdSlider = transform.Find("Slider").GetComponent<Slider>();
	}

	void Update() {
		// The S key fires the same onClick listeners as tapping the button.
		if (Input.GetKeyDown (KeyCode.S)) {
			weaponSpecialBtn.onClick.Invoke ();
		}
	}

	IEnumerator delay(float delaySeconds) {
		yield return new WaitForSeconds (delaySeconds);
	}

	/// <summary>
	/// Must be called after Start, because it relies on initialSetupScript,
	/// weaponSpecialAttackImage and weaponSpecialBtn. Each call adds another click listener.
	/// </summary>
	public void initialize () {
		activeWeapon = initialSetupScript.getEquippedWeapon ();
		activeWeaponAnim = activeWeapon.GetComponent<Animator> ();

		//initialize the laser sword attack
		laserSlashObj = GameObject.Find ("LaserSlashSword");
		lightningStrikeObj = GameObject.Find ("LightningStrikeSword");

		// The laser check comes first, so a weapon name containing both words is treated as the
		// laser.
		if (activeWeapon.name.Contains ("laser")) {
			weaponSpecialAttackImage.enabled = true;
			laserSlashAnim = laserSlashObj.GetComponent<Animator> ();
			laserSlashAudio = laserSlashObj.GetComponent<AudioSource> ();
			laserSlashSprite = laserSlashObj.GetComponent<SpriteRenderer> ();
			laserSlashCollider = laserSlashObj.GetComponent<BoxCollider2D> ();
			weaponSpecialBtn.onClick.AddListener (() => {
				StartCoroutine (castWeaponLaser ());
			});

			Destroy (lightningStrikeObj);
		}
		else if (activeWeapon.name.Contains ("lightning")) {
			weaponSpecialAttackImage.enabled = true;
			lightningStrikeAnim = lightningStrikeObj.GetComponent<Animator> ();
			lightningStrikeAudio = lightningStrikeObj.GetComponent<AudioSource> ();
			weaponSpecialBtn.onClick.AddListener (() => {
				StartCoroutine (castWeaponLightning ());
			});

			Destroy (laserSlashObj);
		}
		else {
			Destroy (laserSlashObj);
			Destroy (lightningStrikeObj);

			Destroy (transform.Find ("Button").gameObject);
			Destroy (transform.Find ("Slider").gameObject);
		}
	}

	/// <summary>
	/// Counts the slider down by the frame time each frame. For example, 2.5 seconds at 60 frames
	/// per second takes about 150 frames, after which the lock is released and the button is
	/// enabled again.
	/// </summary>
	IEnumerator setBtnCooldownHighlight(float cdDuration) {
		cdSlider.maxValue = cdDuration;
		cdSlider.value = cdSlider.maxValue;
		
		while (cdSlider.value > 0) {
			cdSlider.value -= Time.deltaTime;
			yield return null;
		}
		weaponSpecialLock = false;
		weaponSpecialBtn.interactable = true;
	}

	IEnumerator castWeaponLightning() {
		if (!gameCtrlScript.getGameExecutionMode().Equals ("normal_exe") || weaponSpecialLock) {
			yield break;
		}
		weaponSpecialLock = true;
		weaponSpecialBtn.interactable = false;

		playerCtrlScript.executeSwordSlash ();
		// The strike point is taken before the 0.1-second wait, so it uses the hero's position at
		// the moment of casting.
		Vector3 spawnPos = new Vector3 (playerObj.transform.position.x + 4, playerObj.transform.position.y , playerObj.transform.position.z);

		yield return new WaitForSeconds (0.1f);

		lightningStrikeObj.transform.position = spawnPos;
		lightningStrikeAnim.SetTrigger ("lightning_strike");
		lightningStrikeAudio.Play ();

		StartCoroutine (setBtnCooldownHighlight (lightningSwordCd));
	}

	IEnumerator castWeaponLaser() {
		if (!gameCtrlScript.getGameExecutionMode().Equals ("normal_exe") || weaponSpecialLock) {
			yield break;
		}
		weaponSpecialLock = true;
		weaponSpecialBtn.interactable = false;

		playerCtrlScript.executeSwordSlash ();
		Vector3 spawnPos = new Vector3 (playerObj.transform.position.x + 2, playerObj.transform.position.y, playerObj.transform.position.z);

		laserSlashObj.transform.position = spawnPos;
		laserSlashAudio.Play ();
		StartCoroutine (moveLaserObj ());
		StartCoroutine (setBtnCooldownHighlight (laserSwordCd));
	}

	IEnumerator moveLaserObj() {
		// Moves the laser 0.5 units along x each frame until it reaches 7 units past the enemy
		// spawn x.
		while(laserSlashObj.transform.position.x < gameCtrlScript.enemySpawnLoc_x + 7){
			laserSlashObj.transform.Translate(new Vector3(0.5f, 0, 0));
			yield return null;
		}
	}

	IEnumerator setLaserDeathIEnum() {
		laserSlashAnim.SetTrigger ("vanish");
		yield return new WaitForSeconds (0.2f);
		// Parks the laser exactly at the stop point of moveLaserObj, which ends that loop if it is
		// still running.
		laserSlashObj.transform.position = new Vector3(gameCtrlScript.enemySpawnLoc_x + 7, gameCtrlScript.enemySpawnLoc_y [0], gameCtrlScript.enemySpawnLoc_z [0]);
	}

	public void setLaserDeath() {
		StartCoroutine (setLaserDeathIEnum ());
	}
}
