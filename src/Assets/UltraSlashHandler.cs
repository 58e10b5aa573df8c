/*
 * Drives the "Thousand Slashes" ultra: setActivationBox shows the filter layer and the activation
 * banner and switches the game to slow motion, then hideActivationBox hides the banner and turns
 * on this object's trigger collider. While the game mode is "ultra_slash", each enemy entering the
 * trigger gets a short-lived slash effect clone. Update turns the collider off again as soon as
 * the mode is neither "ultra_slash" nor "five_times_speed".
 */
using UnityEngine;

public class UltraSlashHandler : MonoBehaviour {
	public const string ULTRA_NAME = "Thousand Slashes";

	private GameController gameController;
	private GameObject ultraSlashGameObj;
	private GameObject heroGameObj;
	private PlayerController playerCtrlScript;
	private SpriteRenderer heroWholeSprite;
	private SpriteRenderer ultraFilterLayer;
	private SpriteRenderer specialActivationBox;
	private GUIText specialActivationBoxText;
	private Animator ultraSlashAnimator;
	private Animator activationBoxAnimation;
	private BoxCollider2D collider2d;
	public bool ultraSlashFlag = false;

	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		heroGameObj = GameObject.FindGameObjectWithTag ("Player");
		playerCtrlScript = heroGameObj.GetComponent<PlayerController> ();
		heroWholeSprite = GameObject.FindGameObjectWithTag ("hero_whole_sprite").GetComponent<SpriteRenderer> ();
		ultraFilterLayer = GameObject.Find ("UltraFilterLayer").GetComponent<SpriteRenderer> ();
		specialActivationBox = GameObject.Find ("SpecialActivationBox").GetComponent<SpriteRenderer> ();
		specialActivationBoxText = GameObject.Find ("SpecialActivationBox").GetComponent<GUIText> ();
		activationBoxAnimation = GameObject.Find ("SpecialActivationBox").GetComponent<Animator> ();
		ultraSlashGameObj = GameObject.Find ("UltraSlash");
		ultraSlashAnimator = ultraSlashGameObj.GetComponent<Animator> ();
		collider2d = GetComponent<BoxCollider2D> ();
	}

	void Update () {
		// Runs every frame, so the collider can only stay on while one of these two modes is
		// active.
		if (!(gameController.getGameExecutionMode().Equals("ultra_slash") || gameController.getGameExecutionMode().Equals("five_times_speed")) && collider2d.enabled) {
			collider2d.enabled = false;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (gameController.getGameExecutionMode ().Equals ("ultra_slash") && other.gameObject.name.Contains ("enemy")) {
			// The clone appears 3 units above the enemy and is destroyed after 1 second, after its
			// animation trigger has been set.
			GameObject slashEffectClone = (GameObject) Instantiate(ultraSlashGameObj, new Vector3(other.transform.position.x, other.transform.position.y+3, other.transform.position.z), Quaternion.identity);
			slashEffectClone.GetComponent<Animator> ().SetTrigger ("ultra_slash");
			Destroy (slashEffectClone, 1.0f);
		}
	}

	public void setActivationBox() {
		showUltraFilterLayer ();
		specialActivationBox.enabled = true;
		specialActivationBoxText.enabled = true;
		specialActivationBoxText.text = ULTRA_NAME;
		activationBoxAnimation.SetTrigger ("special_move_activated");
		gameController.setSlowMotionMode ();
	}

	public void hideActivationBox() {
		specialActivationBox.enabled = false;
		specialActivationBoxText.enabled = false;
		collider2d.enabled = true;

		// Clears the banner trigger so it can fire again on the next activation.
		activationBoxAnimation.ResetTrigger ("special_move_activated");
	}

	public void hideUltraFilterLayer() {
		ultraFilterLayer.enabled = false;
	}

	public void showUltraFilterLayer() {
		ultraFilterLayer.enabled = true;
	}

	public void setCollider2d(bool state) {
		collider2d.enabled = state;
	}
}
