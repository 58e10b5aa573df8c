/*
 * Power-up pickup that randomly becomes a shuriken or a kunai and fires copies of that weapon from
 * the hero's position. Start builds a sprite array from the two inspector sprites, picks the index
 * that castWeapon and every getter use, and shows that sprite. Update moves the pickup left at the
 * speed given to setScrollingSpeed. Touching the object named CollisionControl destroys it.
 */
using UnityEngine;

public class PowerupWeapon : MonoBehaviour {

    int powerupWeaponSelectedIndex;

    /// <summary>
    /// The name, sprite and count arrays are all indexed by powerupWeaponSelectedIndex, so they
    /// must keep the same order: 0 shuriken, 1 kunai.
    /// </summary>
    string[] powerupWeaponNameList = { "shuriken", "kunai"};
    public Sprite[] powerupWeaponSpriteList;
    public Sprite spriteShuriken;
    public Sprite spriteKunai;

    int[] weaponCount = {10, 5};

    public GameObject shurikenPrefab;
    public GameObject kunaiPrefab;

    /// <summary>
    /// Zero until setScrollingSpeed is called, so the pickup stays still before that.
    /// </summary>
    int scrollingSpeed;

    int currWeaponCount;
    PlayerController playerController;

    // Use this for initialization
    void Start () {
        powerupWeaponSpriteList = new Sprite[powerupWeaponNameList.Length];

        powerupWeaponSpriteList[0] = spriteShuriken;
        powerupWeaponSpriteList[1] = spriteKunai;

        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        // Int Range excludes the upper bound, giving 0 or 1.
        powerupWeaponSelectedIndex = Random.Range(0, powerupWeaponNameList.Length);

        GetComponent<SpriteRenderer>().sprite = getPowerupWeaponSprite();

        // Replaces any inspector-assigned prefabs with the first active scene objects carrying
        // each tag; castWeapon clones these objects.
        shurikenPrefab = GameObject.FindGameObjectWithTag("Shuriken");
        kunaiPrefab = GameObject.FindGameObjectWithTag("Kunai");
    }

    // Update is called once per frame
    void Update () {
        transform.position +=  Vector3.left * scrollingSpeed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "CollisionControl")
        {
            Destroy(gameObject);
        }
    }


    public void castWeapon(Vector3 heroCurrPos)
    {
        // Any index other than 0 or 1 logs an error and destroys the pickup.
        switch (powerupWeaponSelectedIndex)
        {
            // shurhiken
            case 0:
                executeShurikenWeapon(heroCurrPos);
                playerController.setLeftHandAnimation();
                break;

            case 1:
                executeKunaiWeapon(heroCurrPos);
                playerController.setLeftHandAnimation();
                break;

            default:
                Debug.LogError("unknown selection to castWeapon");
                Destroy(this.gameObject);
                break;
        }
    }

    public void executeShurikenWeapon(Vector3 heroCurrPos)
    {
        GameObject shuriken;
        shuriken = (GameObject)Instantiate(shurikenPrefab, heroCurrPos, Quaternion.identity);
        Destroy(shuriken, 1.2f);
    }

    public void executeKunaiWeapon(Vector3 heroCurrPos)
    {
        // limit to three kunai bullets at the same time
        if (GameObject.FindGameObjectsWithTag("Kunai").Length < 3)
        {
            GameObject kunai;
            kunai = (GameObject)Instantiate(kunaiPrefab, heroCurrPos, Quaternion.identity);
            Destroy(kunai, 1.2f);
        }
    }

    ////////////////////////
    //  getter and setter //
    ////////////////////////

    public void setScrollingSpeed(int speed)
    {
        scrollingSpeed = speed;
    }

    public int getPowerupWeaponSelectedIndex()
    {
        return powerupWeaponSelectedIndex;
    }

    public string getPowerupWeaponName()
    {
        return powerupWeaponNameList[powerupWeaponSelectedIndex];
    }

    public Sprite getPowerupWeaponSprite()
    {
        return powerupWeaponSpriteList[powerupWeaponSelectedIndex];
    }

    public int getWeaponCount()
    {
        return weaponCount[powerupWeaponSelectedIndex];
    }

    public void setCurrWeaponCount(int weaponCount)
    {
        // Adds to the running total rather than replacing it; for example, 10 then 5 gives 15.
        currWeaponCount += weaponCount;
    }

    public int getCurrWeaponCount()
    {
        return currWeaponCount;
    }
}
