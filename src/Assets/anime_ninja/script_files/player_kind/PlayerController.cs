/*
 * Runs the player hero: it finds its scene objects and UI in Start, wires its buttons in
 * initializeSettings, and then reacts to input, pickups and damage frame by frame. FixedUpdate
 * turns the A key or a right-half screen touch into sword swings. Update refreshes the HP and MP
 * text, makes the ultra button usable once MP is full, and in normal mode watches for the player
 * staying idle. Picked-up jutsu scrolls and powerup weapons fill small slot arrays that shift left
 * as slots empty. HP and MP live in two sliders, and the ultra and power-dash coroutines switch
 * off the hit box and swap sprites while they run.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections;
using LitJson;

public class PlayerController : MonoBehaviour
{
    // variables
    public float touchCooldownUpperBound = 0.2f;
    /// <summary>
    /// Minimum gap in seconds between two accepted sword swings. With a swing accepted at 1.00 s, a
    /// call at 1.05 s is dropped and a call at 1.08 s swings.
    /// </summary>
    public float touchCooldownLowerBound = 0.07f;
    /// <summary>
    /// Time.time of the last accepted swing. It starts at 0, so calls in the first 0.07 s of game
    /// time are dropped.
    /// </summary>
    public float lastTouchTime;
    public int touchCounter;

    // battery & jutsu
    public EventSystem btnEventSystem;
    /// <summary>
    /// Depth of each lane, paired by index with spawnLoc_y below. Lower lanes sit nearer, so row 0
    /// is y 1 at z 7.5 and row 5 is y -4 at z 5.
    /// </summary>
    protected float[] spawnLoc_z = { 7.5f, 7f, 6.5f, 6f, 5.5f, 5f };
    protected float[] spawnLoc_y = { 1f, 0f, -1f, -2f, -3f, -4f };

    public static float topBorder = 1.1f;
    public static float btmBorder = -4.1f;

    private float screenWidth;
    private float screenHeight;
    public GUIText scoreText;
    public bool gameOver = false;
    private GameController gameController;
    private WeaponSpecialHandler weaponSpecialHandler;
    private Vector3 heroTiltInitialPos;
    private PoolHandler poolHandler;
    /// <summary>
    /// Value of scoreHandlerScript.distanceTravelled when the player went idle. Zero means no idle
    /// start is recorded, and stationaryListener sets it back to zero after a spawn or after a
    /// left-third touch.
    /// </summary>
    private int stationaryTime = 0;

    // for jumping
    public Vector3 heroDefaultPos;

    // for shield
    public int bubbleShieldHp = 0;

    //others
    public bool lootSpawnActive;

    /// <summary>
    /// Replaced in initializeSettings by the saved health level, which also fills the HP slider.
    /// </summary>
    public float maxHp = 3f;
    /// <summary>
    /// Maximum of the MP slider. Update makes the ultra button usable once the slider reaches this
    /// value.
    /// </summary>
    public float maxMp = 10f;
    public float specialActivationBoxTimer = 0f;

    // hp & mp
    private float heroDamagedCd = 0f;

    // animation
    private GameObject heroWholeSpriteObj;
    private GameObject leftHandObj;
    private GameObject rightHandObj;
    private GameObject heroFaceObj;
    private GameObject heroLegsObj;
    private GameObject heroShadowObj;
    private GameObject manaUsageText;
    private GameObject bubbleShieldObj;
    private GameObject heroStatusBarObj;
    private GameObject scarfObj;
    private GameObject illusionJutsuTopObj;
    private GameObject illusionJutsuBtmObj;
    private Animator heroFace;
    private Animator swordAnimation;
    private Animator leftHandAnimation;
    private Animator rightHandAnimation;
    private Animator manaText;
    private Animator manaUsageTextAnim;
    private Animator healthBar;
    private Animator barFace;
    private Animator bubbleShield;
    private Animator shadowJutsuTop;
    private Animator shadowJutsuBtm;
    private Animator heroWholeBody;
    private Animator heroLegs;
    private UltraSlashHandler ultraSlashScript;
    private Image barFlame;
    private ScoreHandler scoreHandlerScript;
    private InitialSetup initialSetupScript;
    private IllusionHandler illusionHandlerScriptTop;
    private IllusionHandler illusionHandlerScriptBtm;

    // buttons
    private short maxJutsuBtnSlots = 3;
    private int maxNumBtnSlot = 3;
    private int maxNumBtnWeapon = 2;
    public Button[] jutsuBtnSlotList;
    public Button jutsuBtnZero;
    public Button jutsuBtnOne;
    public Button jutsuBtnTwo;
    public Button jutsuBtnThree;
    public Button ultraModeBtn;
    private GameObject weaponSpecialObj;
    private Button weaponSpecialBtn;
    public Slider hpSlider;
    public Slider mpSlider;
    public Text hpText;
    public Text mpText;

    private Button[] btnWeaponList;
    private GameObject[] btnWeaponObjList;
    private Text[] btnWeaponCountTextList;
    /// <summary>
    /// Remaining uses per weapon slot. Index i lines up with btnWeaponObjList, btnWeaponList and
    /// btnWeaponCountTextList, so all four must be shifted together.
    /// </summary>
    private int[] weaponCountList;
    public Text btnWeapon1CountText;
    private bool[] executingMagic;

    /// <summary>
    /// Scroll objects in slot order, lined up with jutsuBtnSlotList. Pickups fill the first null
    /// entry and updateJutsuBtnList shifts entries left, which keeps the filled slots at the front.
    /// </summary>
    private GameObject[] jutsuBtnList;

    /// <summary>
    /// MP thresholds below which checkAbilitiesAvailability greys out jutsu slot 1 (fireball) and
    /// slot 0 (lightning strike).
    /// </summary>
    private short fireballMp = 2;
    private short lightningStrikeMp = 3;

    // physics
    private BoxCollider2D hitBoxCollider2d;
    private BoxCollider2D itemCollider2d;

    // audio
    private AudioSource audioDeath;
    private AudioSource audioSwing;
    private AudioSource audioIllusionSplit;
    private AudioSource audioPickupJutsu;
    private AudioSource audioPickupHealth;
    private AudioSource audioUltraSlash;

    /**
     * cd = cool down
     */
    private static Dictionary<string, int> cd;

    // Use this for initialization
    void Start()
    {
        float timeStart = Time.realtimeSinceStartup;

        // Only x is taken from the screen-to-world conversion. Screen.width / 10 is integer
        // division, so a 1080-pixel-wide screen gives screen x 108. The next line then overwrites
        // y and z.
        heroDefaultPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 10, -2f));
        heroDefaultPos = new Vector3(heroDefaultPos.x, -2f, 6f);

        barFace = GameObject.Find("BarFace").GetComponent<Animator>();
        barFlame = GameObject.Find("BarFlame").GetComponent<Image>();
        hpSlider = GameObject.Find("HpSlider").GetComponent<Slider>();
        hpText = GameObject.Find("HpText").GetComponent<Text>();
        mpSlider = GameObject.Find("MpSlider").GetComponent<Slider>();
        // MP starts empty against a maximum of maxMp, so the text shows "0" until mana is gained.
        mpSlider.maxValue = maxMp;
        mpSlider.value = 0f;
        mpText = GameObject.Find("MpText").GetComponent<Text>();
        mpText.text = Mathf.Floor(mpSlider.value).ToString();

        executingMagic = new bool[2];
        for (int i = 0; i < executingMagic.Length; i++)
        {
            executingMagic[i] = false;
        }

        // Arrays sized from the slot constants. A null object or a zero count marks an empty slot.
        jutsuBtnList = new GameObject[maxJutsuBtnSlots];
        btnWeaponObjList = new GameObject[maxNumBtnWeapon];
        weaponCountList = new int[maxNumBtnWeapon];

        // Each lookup by tag or name must find an active object with the component. Otherwise
        // GetComponent is reached through a null reference and Start throws.
        btnEventSystem = GameObject.FindGameObjectWithTag("EventSystem").GetComponent<EventSystem>();
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        scoreHandlerScript = GameObject.Find("ScoreUI").GetComponent<ScoreHandler>();
        initialSetupScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<InitialSetup>();
        weaponSpecialHandler = GameObject.Find("BtnWeaponSpecial").GetComponent<WeaponSpecialHandler>();
        illusionJutsuTopObj = GameObject.Find("illusionJutsuTop");
        illusionJutsuBtmObj = GameObject.Find("illusionJutsuBtm");
        bubbleShieldObj = GameObject.FindGameObjectWithTag("BubbleShield");
        heroFaceObj = GameObject.FindGameObjectWithTag("hero_face");
        rightHandObj = GameObject.FindGameObjectWithTag("hero_right_hand");
        heroLegsObj = GameObject.FindGameObjectWithTag("hero_legs");
        heroShadowObj = GameObject.Find("hero_shadow");
        scarfObj = GameObject.Find("scarf");
        weaponSpecialObj = GameObject.Find("BtnWeaponSpecial");
        weaponSpecialBtn = weaponSpecialObj.GetComponent<Button>();

        heroFace = heroFaceObj.GetComponent<Animator>();
        heroWholeBody = GameObject.FindGameObjectWithTag("hero_whole_sprite").GetComponent<Animator>();
        rightHandAnimation = rightHandObj.GetComponent<Animator>();
        heroLegs = heroLegsObj.GetComponent<Animator>();
        bubbleShield = bubbleShieldObj.GetComponent<Animator>();
        illusionHandlerScriptTop = illusionJutsuTopObj.GetComponent<IllusionHandler>();
        illusionHandlerScriptBtm = illusionJutsuBtmObj.GetComponent<IllusionHandler>();
        ultraSlashScript = heroWholeBody.GetComponent<UltraSlashHandler>();

        audioDeath = GetComponent<AudioSource>();
        audioSwing = GameObject.Find("AudioKatanaSwing").GetComponent<AudioSource>();
        audioPickupJutsu = GameObject.Find("AudioPickupScroll").GetComponent<AudioSource>();
        audioPickupHealth = GameObject.Find("AudioPickupHealth").GetComponent<AudioSource>();
        audioUltraSlash = GameObject.Find("AudioUltraSlash").GetComponent<AudioSource>();

        heroStatusBarObj = GameObject.Find("HeroStatusBar");
        // The status bar is hidden right after it is found, because GameObject.Find does not
        // return inactive objects.
        heroStatusBarObj.SetActive(false);

        poolHandler = GameObject.FindGameObjectWithTag("GameController").GetComponent<PoolHandler>();
        itemCollider2d = GetComponent<BoxCollider2D>();
        // The hero's hit box is the shadow's collider, not this object's own collider, which is
        // used for item triggers.
        hitBoxCollider2d = GameObject.Find("hero_shadow").GetComponent<BoxCollider2D>();

        float timeEnd = Time.realtimeSinceStartup;
        float timeTaken = timeEnd - timeStart;

        manaText = GameObject.Find("ManaText").GetComponent<Animator>();
        manaUsageText = GameObject.Find("ManaUsageText");
        manaUsageTextAnim = manaUsageText.GetComponent<Animator>();
    }

    // frame rate updates
    void FixedUpdate()
    {
        resetAllAnimatorFlags();
        // Swings are only accepted in normal_exe mode; tutorial mode takes no slash input here.
        if (gameController.getGameExecutionMode().Equals("normal_exe"))
        {
            if (Input.GetKey(KeyCode.A))
            {
                executeSwordSlash();
            }

            // Touches are ignored while any pointer is over a UI element, so pressing a button
            // never swings. The break allows one slash per fixed step even with several right-half
            // touches. If the A key already swung in the same step, the cooldown drops this second
            // call because the time difference is zero.
            if (Input.touchCount > 0 && !btnEventSystem.IsPointerOverGameObject())
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.position.x > Screen.width / 2)
                    {
                        executeSwordSlash();
                        break;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        string gameExtMode = gameController.getGameExecutionMode();
        switch (gameExtMode)
        {
            case "normal_exe":
                // Values are floored for display, so 9.6 MP shows "9" and 10 shows "MAX".
                hpText.text = Mathf.Floor(hpSlider.value).ToString();
                float mpValRounded = Mathf.Floor(mpSlider.value);
                if (mpValRounded >= maxMp)
                {
                    mpText.text = "MAX";
                }
                else
                {
                    mpText.text = mpValRounded.ToString();
                }
                // The exact comparison works because the slider keeps its value within its
                // maxValue, so overfilling lands exactly on maxMp. The interactable check makes
                // this switch happen once per fill, and activateUltraMode turns it off again.
                if (mpSlider.value == maxMp
                    && !ultraModeBtn.interactable)
                {
                    ultraModeBtn.interactable = true;
                    barFlame.enabled = true;
                }
                // Only normal mode tracks idling. The tutorial branch below repeats the display
                // logic without it.
                stationaryListener();
                break;
            case "tutorial_mode":
                hpText.text = Mathf.Floor(hpSlider.value).ToString();
                mpValRounded = Mathf.Floor(mpSlider.value);
                if (mpValRounded >= maxMp)
                {
                    mpText.text = "MAX";
                }
                else
                {
                    mpText.text = mpValRounded.ToString();
                }
                if (mpSlider.value == maxMp
                    && !ultraModeBtn.interactable)
                {
                    ultraModeBtn.interactable = true;
                    barFlame.enabled = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Darkens jutsu slot 0 below 3 MP and slot 1 below 2 MP. With 2.5 MP, only slot 0 is greyed.
    /// Nothing in this method restores the normal colour.
    /// </summary>
    public void checkAbilitiesAvailability(float currentMp)
    {
        Color overlayColor = new Color(0.5f, 0.5f, 0.5f, 0.6f);
        if (currentMp < lightningStrikeMp)
        {
            jutsuBtnSlotList[0].image.color = overlayColor;
        }
        if (currentMp < fireballMp)
        {
            jutsuBtnSlotList[1].image.color = overlayColor;
        }
    }

    public void executeSwordSlash()
    {
        // Cooldown gate. Rejected calls leave lastTouchTime unchanged, so holding input swings
        // about once every 0.07 s.
        if (Time.time - lastTouchTime < touchCooldownLowerBound)
        {
            return;
        }
        lastTouchTime = Time.time;
        leftHandAnimation.SetTrigger("swing_sword");
        audioSwing.Play();
    }

    public void btnWeapon0Clicked()
    {
        int slotNumber = 0;

        // Fires only in normal mode with uses left. The weapon is cast one unit to the right of
        // the hero, and the count drops by one. When the count reaches zero,
        // updateWeaponListAfterUse compacts the slots.
        if (gameController.getGameExecutionMode().Equals("normal_exe")
            && weaponCountList[slotNumber] > 0)
        {
            Vector3 castLocation = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
            PowerupWeapon chosenPowerupWeapon = btnWeaponObjList[slotNumber].GetComponent<PowerupWeapon>();
            chosenPowerupWeapon.castWeapon(castLocation);

            weaponCountList[slotNumber]--;
            btnWeaponCountTextList[slotNumber].text = "x" + weaponCountList[slotNumber];
            updateWeaponListAfterUse(slotNumber, chosenPowerupWeapon);
        }
    }

    public void btnWeapon1Clicked()
    {
        int slotNumber = 1;

        if (gameController.getGameExecutionMode().Equals("normal_exe")
            && weaponCountList[slotNumber] > 0)
        {
            Vector3 castLocation = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
            PowerupWeapon chosenPowerupWeapon = btnWeaponObjList[slotNumber].gameObject.GetComponent<PowerupWeapon>();
            chosenPowerupWeapon.castWeapon(castLocation);

            weaponCountList[slotNumber]--;
            btnWeaponCountTextList[slotNumber].text = "x" + weaponCountList[slotNumber];
            updateWeaponListAfterUse(slotNumber, chosenPowerupWeapon);
        }
    }

    /// <summary>
    /// Runs only when the used slot is now at zero. Example with two slots where slot 0 empties and
    /// slot 1 holds a weapon: at i=0 the slot 0 object is destroyed and slot 1's object, count,
    /// text and sprite move into slot 0, setting the flag. At i=1 the flag clears slot 1 without
    /// destroying the object that moved. If slot 1 was empty, the second branch destroys slot 0's
    /// object and hides its button.
    /// </summary>
    private void updateWeaponListAfterUse(int slotNumber, PowerupWeapon powerupWeapon)
    {
        bool runOnlyOnceFlag = false;
        if (weaponCountList[slotNumber] <= 0)
        {
            // The flag records that a shift happened, so later slots are cleared by nulling
            // instead of destroying an object that now lives one slot lower.
            for (int i = slotNumber; i < btnWeaponObjList.Length; i++)
            {
                if (i < btnWeaponObjList.Length - 1 && btnWeaponObjList[i + 1] != null)
                {
                    Destroy(btnWeaponObjList[i].gameObject);
                    btnWeaponObjList[i] = btnWeaponObjList[i + 1];
                    weaponCountList[i] = weaponCountList[i + 1];
                    btnWeaponCountTextList[i].text = "x" + weaponCountList[i + 1];

                    btnWeaponList[i].image.sprite = btnWeaponObjList[i + 1].gameObject.GetComponent<PowerupWeapon>().getPowerupWeaponSprite();
                    runOnlyOnceFlag = true;
                }
                else if (!runOnlyOnceFlag && btnWeaponObjList[i] != null)
                {
                    Destroy(btnWeaponObjList[i].gameObject);
                    btnWeaponList[i].image.enabled = false;
                    btnWeaponCountTextList[i].text = string.Empty;
                    weaponCountList[i] = 0;
                }
                else if (runOnlyOnceFlag)
                {
                    btnWeaponObjList[i] = null;
                    btnWeaponList[i].image.enabled = false;
                    btnWeaponCountTextList[i].text = string.Empty;
                    weaponCountList[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Casts the scroll in slot 0, handing it the hero object, then shifts the remaining scrolls
    /// left. The else branch floats the mana warning 1.3 units above this button. The One and Two
    /// handlers below do the same for slots 1 and 2.
    /// </summary>
    public void jutsuBtnZeroClicked()
    {
        int slotNumber = 0;
        string gameExtMode = gameController.getGameExecutionMode();
        if (gameExtMode.Equals("normal_exe")
            || gameExtMode.Equals("tutorial_mode"))
        {
            if (mpSlider.value >= 0)
            {
                JutsuScroll chosenJutsu = jutsuBtnList[slotNumber].GetComponent<JutsuScroll>();
                chosenJutsu.castJutsu(this.gameObject);
                updateJutsuBtnList(slotNumber, chosenJutsu);
            }
            else
            {
                // show mana cannot be used
                Vector3 heightOffset = new Vector3(jutsuBtnSlotList[slotNumber].transform.position.x, jutsuBtnSlotList[slotNumber].transform.position.y + 1.3f, jutsuBtnSlotList[slotNumber].transform.position.z);
                // The warning animator is moved to the button before its fade trigger fires, so
                // one shared text serves all three slots.
                manaText.transform.position = heightOffset;
                manaText.SetTrigger("fade");
            }
        }
    }

    public void jutsuBtnOneClicked()
    {
        int slotNumber = 1;
        string gameExtMode = gameController.getGameExecutionMode();
        if (gameExtMode.Equals("normal_exe")
            || gameExtMode.Equals("tutorial_mode"))
        {
            if (mpSlider.value >= 0)
            {
                JutsuScroll chosenJutsu = jutsuBtnList[slotNumber].GetComponent<JutsuScroll>();
                chosenJutsu.castJutsu(this.gameObject);
                updateJutsuBtnList(slotNumber, chosenJutsu);
            }
            else
            {
                // show mana cannot be used
                Vector3 heightOffset = new Vector3(jutsuBtnSlotList[slotNumber].transform.position.x, jutsuBtnSlotList[slotNumber].transform.position.y + 1.3f, jutsuBtnSlotList[slotNumber].transform.position.z);
                manaText.transform.position = heightOffset;
                manaText.SetTrigger("fade");
            }
        }
    }

    public void jutsuBtnTwoClicked()
    {
        int slotNumber = 2;
        string gameExtMode = gameController.getGameExecutionMode();
        if (gameExtMode.Equals("normal_exe")
            || gameExtMode.Equals("tutorial_mode"))
        {
            if (mpSlider.value >= 0)
            {
                JutsuScroll chosenJutsu = jutsuBtnList[slotNumber].GetComponent<JutsuScroll>();
                chosenJutsu.castJutsu(this.gameObject);
                updateJutsuBtnList(slotNumber, chosenJutsu);
            }
            else
            {
                // show mana cannot be used
                Vector3 heightOffset = new Vector3(jutsuBtnSlotList[slotNumber].transform.position.x, jutsuBtnSlotList[slotNumber].transform.position.y + 1.3f, jutsuBtnSlotList[slotNumber].transform.position.z);
                manaText.transform.position = heightOffset;
                manaText.SetTrigger("fade");
            }
        }
    }

    /// <summary>
    /// Shifts scrolls left from the used slot. Example: slots [A,B,C] with slot 0 used: i=0 takes B
    /// and its sprite, i=1 takes C, and i=2 is the last slot, so it is hidden and nulled, giving
    /// [B,C,null]. With [A,B,null] and slot 1 used, i=1 sees a null neighbour and clears itself,
    /// and i=2 is cleared too.
    /// </summary>
    private void updateJutsuBtnList(int slotNumber, JutsuScroll jutsuScroll)
    {
        for (int i = slotNumber; i < jutsuBtnList.Length; i++)
        {
            if (i < jutsuBtnList.Length - 1 && jutsuBtnList[i + 1] != null)
            {
                jutsuBtnList[i] = jutsuBtnList[i + 1];
                jutsuBtnSlotList[i].image.sprite = jutsuBtnList[i + 1].GetComponent<JutsuScroll>().getSelectedJutsuScrollSprite();
            }
            else
            {
                jutsuBtnSlotList[i].image.enabled = false;
                jutsuBtnList[i] = null;
            }
        }
    }

    /// <summary>
    /// Lowers the MP slider by the cost and shows "-cost" two units up and right of the hero. A
    /// cost of 3 at full MP gives 7 and the text "-3". The slider keeps the value at or above its
    /// minimum.
    /// </summary>
    public void manaUsed(float manaCost)
    {
        mpSlider.value -= manaCost;
        // show notification of mana used
        Vector3 heightOffset = new Vector3(transform.position.x + 2f, transform.position.y + 2f, transform.position.z);
        manaUsageText.GetComponent<Text>().text = "-" + manaCost;
        manaUsageText.transform.position = heightOffset;
        manaUsageTextAnim.SetTrigger("fade");
    }

    /**
     * lightning strike
     */
    private void executeMagicOne()
    {
        Vector2 touchLocation = Camera.main.ScreenToWorldPoint(
            Input.GetTouch(0).position
        );

        Vector3 spawnLocation = new Vector3(0f, spawnLoc_y[0], spawnLoc_z[0]);
        int lastIndex = spawnLoc_y.Length - 1;
        if (touchLocation.y > spawnLoc_y[0] + 0.5f)
        {
            spawnLocation = new Vector3(touchLocation.x, spawnLoc_y[0], spawnLoc_z[0]);
        }
        else if (touchLocation.y < spawnLoc_y[lastIndex] - 0.5f)
        {
            spawnLocation = new Vector3(touchLocation.x, spawnLoc_y[lastIndex], spawnLoc_z[lastIndex]);
        }
        else
        {
            for (int i = 0; i < spawnLoc_y.Length; i++)
            {
                if (touchLocation.y <= spawnLoc_y[i] + 0.5f && touchLocation.y >= spawnLoc_y[i] - 0.5f)
                {
                    spawnLocation = new Vector3(touchLocation.x, spawnLoc_y[i], spawnLoc_z[i]);
                    break;
                }
            }
        }
        GameObject lightningStrike = (GameObject)Instantiate(
            GameObject.Find("LightningStrike"),
            spawnLocation,
            Quaternion.identity
        );
        Destroy(lightningStrike, 1f);
    }

    public void resetAllAnimatorFlags()
    {
    }

    public void setLeftHandAnimation()
    {
        leftHandAnimation.SetTrigger("swing");
    }

    public void setRightHandAnimation()
    {
        rightHandAnimation.SetTrigger("sign");
    }

    public void setBubbleShieldDestroy()
    {
        bubbleShield.SetTrigger("shieldDestroy");
    }

    public void setBubbleShieldAppear()
    {
        bubbleShield.SetTrigger("shieldAppears");
    }

    // jutsu pickup
    void OnTriggerEnter2D(Collider2D other)
    {
        // Pickups are matched by substring of the object name and are ignored after game over.
        // Trigger pickups pass a delay of 0, which also decides below whether a scroll that finds
        // the slots full is destroyed.
        if (!gameOver)
        {
            if (other.gameObject.name.Contains("JutsuScroll"))
            {
                pickupJutsuScroll(other.gameObject, 0f);
            }
            else if (other.gameObject.name.Contains("PowerupWeapon"))
            {
                pickupWeapon(other.gameObject);
            }
        }
    }

    /// <summary>
    /// Scans weapon slots in order. The first empty slot takes the picked object itself: it is
    /// moved off to screen-size coordinates and stopped, so it stays alive as the slot's source for
    /// casting. An occupied slot with the same weapon index instead adds the pickup's count and
    /// destroys the picked object. For example, a slot holding 3 plus a pickup worth 2 shows "x5".
    /// With both slots full of other weapons, only a warning is logged and the item stays in the
    /// scene.
    /// </summary>
    public void pickupWeapon(GameObject weaponGameObj)
    {
        PowerupWeapon powerupWeaponScript = weaponGameObj.GetComponent<PowerupWeapon>();
        int selectedWeaponIndex = powerupWeaponScript.getPowerupWeaponSelectedIndex();

        for (int i = 0; i < btnWeaponObjList.Length; i++)
        {
            if (btnWeaponObjList[i] == null)
            {
                btnWeaponObjList[i] = weaponGameObj;

                weaponGameObj.transform.position = new Vector2(Screen.width, Screen.height);
                powerupWeaponScript.setScrollingSpeed(0);
                btnWeaponList[i].image.sprite = powerupWeaponScript.getPowerupWeaponSprite();
                btnWeaponList[i].image.enabled = true;
                weaponCountList[i] += powerupWeaponScript.getWeaponCount();
                btnWeaponCountTextList[i].text = "x" + weaponCountList[i];
                return;
            }
            else if (btnWeaponObjList[i].GetComponent<PowerupWeapon>().getPowerupWeaponSelectedIndex()
                        == selectedWeaponIndex)
            {
                weaponCountList[i] += powerupWeaponScript.getWeaponCount();
                btnWeaponCountTextList[i].text = "x" + weaponCountList[i];
                Destroy(weaponGameObj);
                return;
            }
        }
        Debug.LogWarning("weapon slot full");
    }

    /// <summary>
    /// Reports full only when no jutsu slot is null.
    /// </summary>
    public bool checkJutsuSlotFull()
    {
        for (int i = 0; i < jutsuBtnList.Length; i++)
        {
            if (jutsuBtnList[i] == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Placement runs in a coroutine so callers can delay it by the given number of seconds.
    /// </summary>
    public void pickupJutsuScroll(GameObject jutsuGameObj, float delay = 0)
    {
        StartCoroutine(pickupJutsuScrollIEnum(jutsuGameObj, delay));
    }

    /// <summary>
    /// After the delay, the scroll goes into the first empty slot. Its parent object is parked
    /// off-screen with speed 0, the slot button shows its sprite, the collected count rises, and
    /// the pickup sound plays. yield break ends the routine once a slot is filled.
    /// </summary>
    private IEnumerator pickupJutsuScrollIEnum(GameObject jutsuGameObj, float delay)
    {
        yield return new WaitForSeconds(delay);

        JutsuScroll currJutsuScroll = jutsuGameObj.GetComponent<JutsuScroll>();
        for (int i = 0; i < jutsuBtnList.Length; i++)
        {
            if (jutsuBtnList[i] == null)
            {
                jutsuBtnList[i] = jutsuGameObj;

                jutsuGameObj.transform.parent.gameObject.transform.position = new Vector2(Screen.width, Screen.height);
                currJutsuScroll.setScrollingSpeed(0);
                switch (i)
                {
                    case 0:
                        jutsuBtnSlotList[0].image.sprite = currJutsuScroll.getSelectedJutsuScrollSprite();
                        jutsuBtnSlotList[0].image.enabled = true;
                        scoreHandlerScript.scrollCollected += 1;
                        audioPickupJutsu.Play();
                        break;
                    case 1:
                        jutsuBtnSlotList[1].image.sprite = currJutsuScroll.getSelectedJutsuScrollSprite();
                        jutsuBtnSlotList[1].image.enabled = true;
                        scoreHandlerScript.scrollCollected += 1;
                        audioPickupJutsu.Play();
                        break;
                    case 2:
                        jutsuBtnSlotList[2].image.sprite = currJutsuScroll.getSelectedJutsuScrollSprite();
                        jutsuBtnSlotList[2].image.enabled = true;
                        scoreHandlerScript.scrollCollected += 1;
                        audioPickupJutsu.Play();
                        break;
                    default:
                        Debug.Log("Cannot add jutsu to appropriate btn icon: [" + i + "] " + currJutsuScroll.getJutsuName());
                        break;
                }
                lootSpawnActive = false;
                yield break;
            }
        }

        // Slots were full. Delayed pickups destroy the item, while trigger pickups (delay 0) leave
        // it in the scene. Both cases play the slot-full animation.
        if (delay > 0f)
        {
            currJutsuScroll.destroyJutsuItemObject();
        }
        currJutsuScroll.animateSlotFull();
    }

    /// <summary>
    /// An active shield takes the whole hit: it breaks, gives 1.5 s of red tint with the hit box
    /// off, and costs no HP. Otherwise the hero loses 1 HP and a pooled "-1" text is returned to
    /// the pool after 0.7 s. At 0 HP the final text is written directly, the death animation plays,
    /// and gameOver makes later calls return at once. Surviving hits get the same 1.5 s of
    /// invulnerability.
    /// </summary>
    public void takeDamage(bool heroCollided)
    {
        if (gameOver)
        {
            return;
        }
        if (bubbleShieldHp > 0)
        {
            setBubbleShieldDestroy();
            bubbleShieldHp = 0;
            StartCoroutine(setDamagedAnimation(new Color(1f, 0.2f, 0.2f, 0.8f), 1.5f));
            return;
        }
        barFace.SetTrigger("ui_face_shake");
        heroFace.SetTrigger("take_damage");
        hpSlider.value -= 1;
        poolHandler.returnObjectToPool(poolHandler.borrowDamageObj("-1", transform.position), 0.7f);
        if (hpSlider.value <= 0)
        {
            hpText.text = Mathf.Floor(hpSlider.value).ToString();
            setHeroDeathAnimation();
            gameOver = true;
            gameController.setGameOver();
        }
        else
        {
            StartCoroutine(setDamagedAnimation(new Color(1f, 0.2f, 0.2f, 0.8f), 1.5f));
        }
    }

    /// <summary>
    /// Tints every child sprite and switches off the hit box for the duration, then restores opaque
    /// white and re-enables it. The sprite list is captured once, so sprites added in between keep
    /// their colour.
    /// </summary>
    private IEnumerator setDamagedAnimation(Color alphaColor, float durationTime = 1.5f)
    {
        SpriteRenderer[] childrenSpriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in childrenSpriteRenderers)
        {
            sprite.color = alphaColor;
        }

        hitBoxCollider2d.enabled = false;
        yield return new WaitForSeconds(durationTime);

        foreach (SpriteRenderer sprite in childrenSpriteRenderers)
        {
            sprite.color = new Color(1f, 1f, 1f, 1f);
        }

        hitBoxCollider2d.enabled = true;
    }

    /// <summary>
    /// Hides every child sprite except the whole-body sprite, which is shown and given the death
    /// trigger. The split body parts disappear so only the single death sprite animates.
    /// </summary>
    public void setHeroDeathAnimation()
    {
        SpriteRenderer[] childrenSpriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in childrenSpriteRenderers)
        {
            if (!sprite.name.Contains("hero_whole_sprite"))
            {
                sprite.enabled = false;
            }
            else
            {
                sprite.enabled = true;
                heroWholeBody.SetTrigger("hero_death");
            }
        }
    }

    /// <summary>
    /// Touches only illusion clones that still have HP, so defeated clones keep their colliders
    /// off. The enable method below follows the same rule.
    /// </summary>
    public void disableIllusionBoxCollider()
    {
        if (illusionHandlerScriptTop.illusionHp > 0)
        {
            illusionHandlerScriptTop.disableIllusionJutsuCollider();
        }
        if (illusionHandlerScriptBtm.illusionHp > 0)
        {
            illusionHandlerScriptBtm.disableIllusionJutsuCollider();
        }
    }

    public void enableIllusionBoxCollider()
    {
        if (illusionHandlerScriptTop.illusionHp > 0)
        {
            illusionHandlerScriptTop.enableIllusionJutsuCollider();
        }
        if (illusionHandlerScriptBtm.illusionHp > 0)
        {
            illusionHandlerScriptBtm.enableIllusionJutsuCollider();
        }
    }

    /// <summary>
    /// Must be started as a coroutine, as the ultra button does. Phase one: the hit box and ultra
    /// button go off, MP empties, illusion colliders go off, and the activation box shows. After
    /// boxDuration, only the whole-body sprite stays visible while the dash runs at triple speed.
    /// After ultraDuration, the split sprites return at 0.7 alpha and setDamagedAnimation adds 1.5
    /// s more invulnerability. With the defaults, the hit box stays off for about 0.2 + 17.5 + 1.5
    /// = 19.2 s.
    /// </summary>
    public IEnumerator activateUltraMode(float ultraDuration = 17.5f, float boxDuration = 0.2f)
    {
        string gameExtMode = gameController.getGameExecutionMode();
        if (gameExtMode.Equals("normal_exe")
            || gameExtMode.Equals("tutorial_mode"))
        {
            hitBoxCollider2d.enabled = false;
            ultraSlashScript.ultraSlashFlag = true;
            ultraModeBtn.interactable = false;
            barFlame.enabled = false;
            mpSlider.value = 0f;
            mpText.text = Mathf.Floor(mpSlider.value).ToString();
            disableIllusionBoxCollider();
            ultraSlashScript.setActivationBox();

            yield return new WaitForSeconds(boxDuration);

            ultraSlashScript.hideActivationBox();
            SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sprite in spriteRenderers)
            {
                if (sprite.name.Contains("hero_whole_sprite"))
                {
                    sprite.enabled = true;
                }
                else
                {
                    sprite.enabled = false;
                }
            }
            heroWholeBody.SetTrigger("ultra_dash");
            audioUltraSlash.Play();
            gameController.setTripleSpeedMode();

            yield return new WaitForSeconds(ultraDuration);

            ultraSlashScript.ultraSlashFlag = false;
            ultraSlashScript.hideUltraFilterLayer();
            enableIllusionBoxCollider();
            foreach (SpriteRenderer sprite in gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                // The equipped weapon's name is tested before the generic "left_hand" match, so
                // the equipped hand reappears while other left-hand sprites stay hidden.
                if (sprite.name.Contains(leftHandObj.name))
                {
                    sprite.enabled = true;
                    sprite.color = new Color(1f, 1f, 1f, 0.7f);
                }
                else if (sprite.name.Contains("left_hand")
                    || sprite.name.Contains("hero_whole_sprite"))
                {
                    sprite.enabled = false;
                }
                else
                {
                    sprite.enabled = true;
                    sprite.color = new Color(1f, 1f, 1f, 0.7f);
                }
            }
            heroWholeBody.ResetTrigger("ultra_dash");
            audioUltraSlash.Stop();
            StartCoroutine(setDamagedAnimation(new Color(1f, 1f, 1f, 0.7f), 1.5f));
            gameController.resetToCurrGamespeed();
        }
    }

    /// <summary>
    /// Like ultra mode but only from normal mode. It shows the filter layer at once and switches
    /// the game to power-dash mode. It leaves MP, the ultra button and illusion colliders alone.
    /// After the duration it puts the game back to normal_exe before restoring the sprites.
    /// </summary>
    public IEnumerator activatePowerDash(float duration = 100f)
    {
        if (gameController.getGameExecutionMode().Equals("normal_exe"))
        {
            hitBoxCollider2d.enabled = false;
            ultraSlashScript.ultraSlashFlag = true;
            SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sprite in spriteRenderers)
            {
                if (sprite.name.Contains("hero_whole_sprite"))
                {
                    sprite.enabled = true;
                }
                else
                {
                    sprite.enabled = false;
                }
            }
            ultraSlashScript.showUltraFilterLayer();
            heroWholeBody.SetTrigger("ultra_dash");
            audioUltraSlash.Play();
            gameController.setPowerDashMode();

            yield return new WaitForSeconds(duration);

            gameController.setGameExecutionMode("normal_exe");

            ultraSlashScript.hideUltraFilterLayer();
            foreach (SpriteRenderer sprite in gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                if (sprite.name.Contains(leftHandObj.name))
                {
                    sprite.enabled = true;
                    sprite.color = new Color(1f, 1f, 1f, 0.7f);
                }
                else if (sprite.name.Contains("left_hand")
                    || sprite.name.Contains("hero_whole_sprite"))
                {
                    sprite.enabled = false;
                }
                else
                {
                    sprite.enabled = true;
                    sprite.color = new Color(1f, 1f, 1f, 0.7f);
                }
            }
            heroWholeBody.ResetTrigger("ultra_dash");
            StartCoroutine(setDamagedAnimation(new Color(1f, 1f, 1f, 0.7f), 1.5f));
            audioUltraSlash.Stop();
            gameController.resetToCurrGamespeed();
        }
    }

    /// <summary>
    /// The slider keeps the total within its maxValue, so extra MP past maxMp is lost. Health gains
    /// below are limited the same way and play the pickup sound.
    /// </summary>
    public void increaseMpValue(float mpValue)
    {
        mpSlider.value += mpValue;
    }

    public void increaseHpValue(float hpValue)
    {
        audioPickupHealth.Play();
        hpSlider.value += hpValue;
    }

    /// <summary>
    /// Any touch in the left third of the screen clears the idle marker. With no touches at all,
    /// the first call records the current distance, and a spawn follows once 50 more distance has
    /// passed: idle from 120 spawns at 170. Touches elsewhere neither reset nor advance the check,
    /// so counting resumes against the old marker when they stop. A marker recorded at distance 0
    /// reads as unset and is recorded again.
    /// </summary>
    public void stationaryListener()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.position.x < Screen.width / 3)
                {
                    stationaryTime = 0;
                }
            }
        }
        else
        {
            if (stationaryTime == 0)
            {
                stationaryTime = scoreHandlerScript.distanceTravelled;
            }
            else if (scoreHandlerScript.distanceTravelled - stationaryTime >= 50)
            {
                stationaryTime = 0;
                GameObject zombie = poolHandler.borrowZombieBurrow(poolHandler.poolPos);
                ZombieBurrowed zombieScript = zombie.GetComponent<ZombieBurrowed>();
                zombieScript.setEnabledState();
                // The zombie takes the first enemy row whose y is at or below the hero's y. If
                // none qualifies, it takes the last row.
                for (int i = 0; i < gameController.enemySpawnLoc_y.Length; i++)
                {
                    if (transform.position.y >= gameController.enemySpawnLoc_y[i])
                    {
                        zombie.transform.position = new Vector3(gameController.enemySpawnLoc_x,
                            gameController.enemySpawnLoc_y[i], gameController.enemySpawnLoc_z[i]);
                        return;
                    }
                }
                // spawns at last index
                zombie.transform.position = new Vector3(gameController.enemySpawnLoc_x,
                    gameController.enemySpawnLoc_y[gameController.enemySpawnLoc_y.Length - 1], gameController.enemySpawnLoc_z[gameController.enemySpawnLoc_y.Length - 1]);
            }
        }
    }

    /// <summary>
    /// Must run after Start, since it uses initialSetupScript, weaponSpecialHandler and hpSlider
    /// found there. Each call adds another click listener to every button, so a second call would
    /// make each click run twice.
    /// </summary>
    public void initializeSettings()
    {
        jutsuBtnSlotList = new Button[maxNumBtnSlot];

        // setup left hand
        leftHandObj = initialSetupScript.getEquippedWeapon();
        leftHandAnimation = leftHandObj.GetComponent<Animator>();
        weaponSpecialHandler.initialize();

        // setup jutsu btn
        jutsuBtnSlotList[0] = GameObject.FindGameObjectWithTag("JutsuBtn0").GetComponent<Button>();
        jutsuBtnSlotList[1] = GameObject.FindGameObjectWithTag("JutsuBtn1").GetComponent<Button>();
        jutsuBtnSlotList[2] = GameObject.FindGameObjectWithTag("JutsuBtn2").GetComponent<Button>();
        ultraModeBtn = GameObject.Find("HeroStatusBar").GetComponent<Button>();
        btnWeaponList = new Button[maxNumBtnWeapon];
        btnWeaponCountTextList = new Text[maxNumBtnWeapon];
        for (int i = 0; i < maxNumBtnWeapon; i++)
        {
            // Weapon buttons are found by the names "BtnWeapon0" and "BtnWeapon1". Each count
            // label is the first Text component among the button's children.
            btnWeaponList[i] = GameObject.Find("BtnWeapon" + i).GetComponent<Button>();
            btnWeaponCountTextList[i] = btnWeaponList[i].GetComponentInChildren<Text>();
        }

        // setup buttons
        jutsuBtnSlotList[0].onClick.AddListener(() =>
        {
            jutsuBtnZeroClicked();
        });
        jutsuBtnSlotList[1].onClick.AddListener(() =>
        {
            jutsuBtnOneClicked();
        });
        jutsuBtnSlotList[2].onClick.AddListener(() =>
        {
            jutsuBtnTwoClicked();
        });
        btnWeaponList[0].onClick.AddListener(() =>
        {
            btnWeapon0Clicked();
        });
        btnWeaponList[1].onClick.AddListener(() =>
        {
            btnWeapon1Clicked();
        });
        ultraModeBtn.onClick.AddListener(() =>
        {
            StartCoroutine(activateUltraMode());
        });

        // setup health
        maxHp = initialSetupScript.getSavedGame().healthLv;
        hpSlider.maxValue = maxHp;
        hpSlider.value = maxHp;
        hpText.text = maxHp.ToString();
    }
}
