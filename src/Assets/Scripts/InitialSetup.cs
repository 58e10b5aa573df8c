/*
 * Loads the saved game in Awake and, in Start, finds the four left-hand sword objects and caches
 * their renderers. getEquippedWeapon hides all four swords and then shows the one named by the
 * save's equipped weapon if that sword's level is above zero, and the katana otherwise. It
 * destroys the other three and returns the shown one. Awake and Start must both run before
 * getEquippedWeapon, so that savedGame and the renderers are set.
 */
using UnityEngine;

public class InitialSetup : MonoBehaviour {

	public SavedGame savedGame;
	private GameObject swordKatana;
	private GameObject swordLaser;
	private GameObject swordLightning;
	private GameObject swordHeavy;

	private Renderer swordKatanaSprite;
	private Renderer swordLaserSprite;
	private Renderer swordLightningSprite;
	private Renderer swordHeavySprite;

	void Awake() {
		// Runs in Awake so the save is already loaded when other scripts call getSavedGame from
		// their Start.
		savedGame = FileHandler.readJsonSaveFile();
	}

	// Use this for initialization
	void Start () {

		swordKatana = GameObject.Find("left_hand_katana");
		swordLaser = GameObject.Find("left_hand_laser");
		swordLightning = GameObject.Find("left_hand_lightning");
		swordHeavy = GameObject.Find("left_hand_heavy");

		swordKatanaSprite = swordKatana.transform.renderer;
		swordLaserSprite =  swordLaser.transform.renderer;
		swordLightningSprite =  swordLightning.transform.renderer;
		swordHeavySprite = swordHeavy.transform.renderer;
	}
	
	public SavedGame getSavedGame() {
		return savedGame;
	}

	public GameObject getEquippedWeapon() {

		// Hiding all four first leaves only the renderer enabled by the chosen branch visible.
		swordKatanaSprite.enabled = false;
		swordLaserSprite.enabled = false;
		swordLightningSprite.enabled = false;
		swordHeavySprite.enabled = false;

		GameObject selectedWeapon;
		// Example: "Raijin Blade" with swordLightningLv 0 falls back to the katana, as does any
		// name not listed here.
		switch (savedGame.weaponEquipped) {
		case "Engetsu Blade":
			if (savedGame.swordLaserLv > 0) {
				swordLaserSprite.enabled = true;
				selectedWeapon = swordLaser;

				Object.Destroy(swordKatana);
				Object.Destroy(swordHeavy);
				Object.Destroy(swordLightning);
			} else {
				selectedWeapon = equipDefaultWeapon();
			}
			break;
			
		case "Raijin Blade":
			if (savedGame.swordLightningLv > 0) {
				swordLightningSprite.enabled = true;
				selectedWeapon = swordLightning;

				Object.Destroy(swordKatana);
				Object.Destroy(swordHeavy);
				Object.Destroy(swordLaser);
			} else {
				selectedWeapon = equipDefaultWeapon();
			}
			break;

		case "Odachi Blade":
			if (savedGame.swordHeavyLv > 0) {
				swordHeavySprite.enabled = true;
				selectedWeapon = swordHeavy;

				Object.Destroy(swordKatana);
				Object.Destroy(swordLightning);
				Object.Destroy(swordLaser);
			} else {
				selectedWeapon = equipDefaultWeapon();
			}
			break;

		//Given that no weapon has been selected, then we select the katana sword
		default:
			selectedWeapon = equipDefaultWeapon();
			break;
		}

		return(selectedWeapon);
	}

	private GameObject equipDefaultWeapon() {
		// Shows the katana and destroys the other three swords, mirroring the explicit branches
		// above.
		swordKatana.renderer.enabled = true;

		Object.Destroy(swordHeavy);
		Object.Destroy(swordLightning);
		Object.Destroy(swordLaser);

		return(swordKatana);
	}

}
