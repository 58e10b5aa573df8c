using UnityEngine;

/// <summary>
/// Moves the hero only up and down: by a touch joystick on the left third of the screen, by tilt,
/// or by arrow keys in debug mode.
/// </summary>
public class MovementController : MonoBehaviour
{
	/// <summary>
	/// The borders are checked before each step, so the hero can pass one by one step. A joystick
	/// step of 0.3 moves y by 0.1, so y can reach 0.3 at the top.
	/// </summary>
	public static float topBorder = (0f + 0.2f);
	public static float btmBorder = (-4f + -0.1f);

	private GameObject joystickTop;
	private GameObject joystickBackground;
	private GameController gameController;
	public Vector3 heroTiltInitialPos = new Vector3(-7f, -3f, 0);
	private GameObject heroGameObj;
	private PlayerController playerCtrlScript;

	public Vector3 defaultOrientation;
	private string currGameExecutionMode;

	// Use this for initialization
	void Start ()
	{
		// Start needs objects tagged GameController and Player and objects named Joystick and
		// JoystickTop. Otherwise Update fails on a null reference.
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		//Hero object
		heroGameObj = GameObject.FindGameObjectWithTag("Player");
		//Script containing all functions for hero actions
		playerCtrlScript = heroGameObj.GetComponent<PlayerController>();

		//Joystick objects
		joystickTop = GameObject.Find("JoystickTop");
		joystickBackground = GameObject.Find("Joystick");

		// The resting tilt. Tilt movement is measured from this y after offsetGyro, which leaves
		// it at -0.5 because z is 0.
		defaultOrientation = new Vector3 (0, -0.5f, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		currGameExecutionMode = gameController.getGameExecutionMode();

		// Any other mode leaves the hero and the joystick as they are.
		switch (currGameExecutionMode) {

		case "normal_exe":
		case "slow_motion":
		case "ultra_slash":

		if (!gameController.tiltMovementMode) {

			if (Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					//Left third of the screen
					if (touch.position.x < Screen.width / 3) {
						switch (touch.phase) {
						//When the user presses down on the screen, array index == 0
						case TouchPhase.Began:
							heroTiltInitialPos = Camera.main.ScreenToWorldPoint(touch.position);
							heroTiltInitialPos.z = -2f;
							joystickBackground.transform.position = heroTiltInitialPos;
							// The top sits 0.01 lower on z than the background.
							joystickTop.transform.position = new Vector3(heroTiltInitialPos.x, heroTiltInitialPos.y, heroTiltInitialPos.z - 0.01f);
							joystickBackground.GetComponent<SpriteRenderer>().enabled = true;
							joystickTop.GetComponent<SpriteRenderer>().enabled = true;
							break;

						//If the user has released the button
						case TouchPhase.Canceled:
						case TouchPhase.Ended:
							joystickBackground.GetComponent<SpriteRenderer>().enabled = false;
							joystickTop.GetComponent<SpriteRenderer>().enabled = false;
							break;

						// Moved and also Stationary touches land here, so a touch held away from
						// its start point keeps moving the hero.
						default:
							joystickMovementHandler(touch);
							break;
						}
					}
				}
			}
		}
		else {
			tiltMovementHandler();
		}

		if (GameController.debugMode)
		{
			// Uses the direction-2 step: y rises 0.25/3 ≈ 0.083 and z 0.042 per frame.
			float offsetDistance = 0.25f;
			if (Input.GetKey (KeyCode.UpArrow)) {
				if (heroGameObj.transform.position.y <= topBorder) {
					moveHero(2, offsetDistance);
				}
			} else if (Input.GetKey (KeyCode.DownArrow)) {
				if (heroGameObj.transform.position.y >= btmBorder) {
					moveHero(2, -offsetDistance);
				}
			}
		}
		break;

		case "gameover":
			joystickBackground.GetComponent<SpriteRenderer>().enabled = false;
			joystickTop.GetComponent<SpriteRenderer>().enabled = false;
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Direction ±1 moves y by offset/6 and z by offset/12; ±2 moves y by offset/3 and z by
	/// offset/6. Any other direction, such as 0, moves nothing and returns zero. A negative offset
	/// with direction 2 moves down.
	/// </summary>
	private Vector3 moveHero(int direction, float offsetDistance)
	{
		Vector3 finalPosition = new Vector3();

		//Used to apply changes on the z-depth as it goes further up
		//This statement accomplishes relative depth, and also fixes the jump in position as the hero goes up on the z-index
		if (direction == 1) {
			//To correct the depth orientation on the Y axis
			finalPosition.y = offsetDistance / 6;
			//To move back on the Z axis to make it look deep
			finalPosition.z = offsetDistance / 12;
			heroGameObj.transform.Translate(0, finalPosition.y, finalPosition.z);
		}

		//Used to apply changes on the z-depth as it goes further down
		else if (direction == -1) {
			//To correct the depth orientation on the Y axis
			finalPosition.y = -offsetDistance / 6;
			//To move back on the Z axis to make it look deep
			finalPosition.z = -offsetDistance / 12;
			heroGameObj.transform.Translate(0, finalPosition.y, finalPosition.z);
		}

		//Used to apply changes on the z-depth as it goes further up
		else if (direction == 2) {
			//To correct the depth orientation on the Y axis
			finalPosition.y = offsetDistance / 3;
			//To move back on the Z axis to make it look deep
			finalPosition.z = offsetDistance / 6;
			heroGameObj.transform.Translate(0, finalPosition.y, finalPosition.z);
		}
		
		//Used to apply changes on the z-depth as it goes further down
		else if (direction == -2) {
			//To correct the depth orientation on the Y axis
			finalPosition.y = -offsetDistance / 3;
			//To move back on the Z axis to make it look deep
			finalPosition.z = -offsetDistance / 6;
			heroGameObj.transform.Translate(0, finalPosition.y, finalPosition.z);
		} 

		return finalPosition;
	}

	/**
	 * The movement handler will take its touch coordinates and interpret those to be directions of 
	 * the hero's movement
	 */
	public void joystickMovementHandler(Touch touchPosRaw) {

		Vector2 touchPos = Camera.main.ScreenToWorldPoint(touchPosRaw.position);
		
		Vector2 delta = touchPosRaw.deltaPosition;
		float errorMarginInFactor = 0.05f;
		float offsetDistance = 0.3f;

		//Focus in the positive axis
		if (touchPos.y > heroTiltInitialPos.y + 0.2f) {
			//Given the for following conditions are met, we can allow the top joystick button to continue moving
			if ((joystickTop.transform.position.y < (joystickBackground.transform.position.y + 1))
			    && (joystickTop.transform.position.y > (joystickBackground.transform.position.y - 1))) {
				moveJoystick(touchPos);
			}//Otherwise, if the user's joystick top is too low, we allow movement (this allows the user to still drag the joystick up)
			else if (joystickTop.transform.position.y <= (joystickBackground.transform.position.y - 1)) {
				moveJoystick(touchPos);
			}
			// Each frame moves y by 0.1 and z by 0.05.
			if (heroGameObj.transform.position.y <= topBorder) {
				moveHero(2, offsetDistance);
			}
		}
		//Focus in the negative axis
		else if (touchPos.y < heroTiltInitialPos.y - 0.2f) {
			//Given the for following conditions are met, we can allow the top joystick button to continue moving
			if ((joystickTop.transform.position.y < (joystickBackground.transform.position.y + 1))
			    && (joystickTop.transform.position.y > (joystickBackground.transform.position.y - 1))) {
				moveJoystick(touchPos);
			}//Otherwise, if the user's joystick top is too high, we allow movement (this allows the user to still drag the joystick down)
			else if (joystickTop.transform.position.y >= (joystickBackground.transform.position.y + 1)) {
				moveJoystick(touchPos);
			}
			if (heroGameObj.transform.position.y >= btmBorder) {
				moveHero(2, -offsetDistance);
			}
		}
	}

	/**
	 * This function translates the joystick on the relevant axis to the respective quadrant target
	 */
	private void moveJoystick(Vector2 touchPos) {
		// The 0.15 step is smaller than the 0.38-wide band around the touch, so the top settles
		// there instead of jittering.
		if (joystickTop.transform.position.y < (touchPos.y - 0.18f)) {
			joystickTop.transform.Translate(new Vector3(0, 0.15f, 0));
		} else if (joystickTop.transform.position.y > (touchPos.y + 0.2)) {
			joystickTop.transform.Translate(new Vector3(0, -0.15f, 0));
		}
	}

	/**
	 * Given the tilt mode, we then move the hero as the angle changes
	 */
	private void tiltMovementHandler() {

		Vector3 gyVector = Input.acceleration;
		gyVector = offsetGyro(gyVector);

		float offsetDistance = Mathf.Abs(gyVector.y - (offsetGyro(defaultOrientation)).y);

		Vector3 finalPosition = new Vector3();
		int direction = 0;
		
		// A difference under 0.05 and one from 0.05 to 0.075 both leave direction at 0. From 0.075
		// to 0.2 it is ±1, and from 0.2 on it is ±2.
		if (offsetDistance < 0.05f) {
			//Within the dead zone, the hero stays still
		}
		else if (gyVector.y > (offsetGyro(defaultOrientation)).y && offsetDistance > 0.075f && offsetDistance < 0.2f) { // added condition to ensure that this does not trigger when over rotating
			direction = 1;
		}

		else if (gyVector.y < (offsetGyro(defaultOrientation)).y && offsetDistance > 0.075f && offsetDistance < 0.2f) { // added condition to ensure that this does not trigger when over rotating
			direction = -1;
		}

		else if (gyVector.y > (offsetGyro(defaultOrientation)).y && offsetDistance >= 0.2f) {
			direction = 2;
		}

		else if (gyVector.y < (offsetGyro(defaultOrientation)).y && offsetDistance >= 0.2f) {
			direction = -2;
		}

		//Between the borders the hero moves freely, at a border it may only move back inwards
		if (heroGameObj.transform.position.y < topBorder && heroGameObj.transform.position.y > btmBorder) {
			// The tilt difference is also the step size: a difference of 0.3 with direction 2
			// moves y by 0.1 per frame.
			finalPosition = moveHero(direction, offsetDistance);
		}
		else if (heroGameObj.transform.position.y >= topBorder) {
			if (direction < 0) {
				finalPosition = moveHero(direction, offsetDistance);
			}
		}
		else if (heroGameObj.transform.position.y <= btmBorder && direction > 0) {
			finalPosition = moveHero(direction, offsetDistance);
		}
	}

	private Vector3 offsetGyro(Vector3 gyroSensor) {
		
		Vector3 newGyVector = gyroSensor;
		
		// When z is positive, y is mirrored about ±1 (0.8 becomes 1.2, -0.8 becomes -1.2) and
		// clamped to [-2, 2]. A y of exactly 0 or a z of 0 or below passes unchanged.
		if (newGyVector.y > 0 && newGyVector.z > 0) {
			newGyVector.y = (1 - newGyVector.y) + 1;
		}
		else if (newGyVector.y < 0 && newGyVector.z > 0) {
			newGyVector.y = (-1 - newGyVector.y) + (-1);
		}
		if (newGyVector.y > 2)
			newGyVector.y = 2;
		else if (newGyVector.y < -2)
			newGyVector.y = -2;
		
		return newGyVector;
	}
}
