using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pooled jutsu scroll. It moves and recycles its parent object, not itself.
/// </summary>
public class JutsuScroll : MonoBehaviour {
	private const int ITEM_SCROLLING_SPEED = 2;

	public int poolIndexLoc = -1;

	public Sprite[] spriteScrollList;	//List of all possible scroll sprites
	public Sprite spriteFireScroll;	//Link to the sprite image file
	public Sprite spriteWaterScroll;	//Link to the sprite image file
	public Sprite spriteIllusionScroll;	//Link to the sprite image file
	public Sprite spriteLightningScroll;	//Link to the sprite image file
	/// <summary>
	/// Stays -1 until setEnabledState or setLootSpawnAnimation runs. Indexing the arrays at -1
	/// throws.
	/// </summary>
	public int spriteIndexSelected = -1;

	/// <summary>
	/// Index order 0 fire, 1 water, 2 illusion, 3 lightning is shared by these names,
	/// spriteScrollList, the animator integers and the cases in castJutsu. Keep them in step.
	/// </summary>
	private string[] jutsuNameList = new string[]{"fire", "water", "illusion", "lightning"};
	private string[] jutsuSpriteNameList = new string[]{"jutsu_scroll_1", "jutsu_scroll_2", "jutsu_scroll_3", "jutsu_scroll_4"};

	private Animator scrollSpriteAnim;
	private int itemScrollingSpeed;
	private PlayerController playerController;
	private PoolHandler poolHandler;
	private GameObject parentJutsuObj;	//Link to the gameobject that has all the jutsu components
	private IllusionHandler illusionHandlerScriptTop;
	private IllusionHandler illusionHandlerScriptBtm;

	private GameObject castingSliderGameObj;
	private UnityEngine.UI.Slider castingSlider;
	private Vector3 castingSliderPosActive;
	private Vector3 castingSliderPosInactive;

	private AudioSource audioIllusionSplit;
	private AudioSource audioPickupJutsu;
	
	void Start () {
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		poolHandler = GameObject.FindGameObjectWithTag("GameController").GetComponent<PoolHandler>();
		illusionHandlerScriptTop = GameObject.Find("illusionJutsuTop").GetComponent<IllusionHandler>();
		illusionHandlerScriptBtm= GameObject.Find("illusionJutsuBtm").GetComponent<IllusionHandler>();
		audioIllusionSplit = GameObject.Find("AudioIllusionSplit").GetComponent<AudioSource>();
		audioPickupJutsu = GameObject.Find("AudioPickupScroll").GetComponent<AudioSource>();

		parentJutsuObj = this.transform.parent.gameObject;	//Grabs parent object
		
		//Declares array of different sprites
		spriteScrollList = new Sprite[4];	//Initialize to four, which is the number of jutsu currently in the game
		spriteScrollList[0] = spriteFireScroll; //Fire
		spriteScrollList[1] = spriteWaterScroll; //Water
		spriteScrollList[2] = spriteIllusionScroll; //Illusion
		spriteScrollList[3] = spriteLightningScroll;//Lightning

		scrollSpriteAnim = this.GetComponent<Animator>();
	}
	// Update is called once per frame
	void Update () {
		// At speed 2 the parent drifts 2 units per second to the left. Speed 0 holds it still.
		parentJutsuObj.transform.position = parentJutsuObj.transform.position + Vector3.left * itemScrollingSpeed * Time.deltaTime;
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{	
		// Scrolls that reach CollisionControl go back to the pool.
		if (other.gameObject.name == "CollisionControl") {
			destroyJutsuItemObject();
		}
	}

	public string getJutsuName() {

		return(jutsuNameList[spriteIndexSelected]);

	}

	public void setScrollingSpeed(int speed){
		itemScrollingSpeed = speed;
	}

	public Sprite getSelectedJutsuScrollSprite() {
		return(spriteScrollList[spriteIndexSelected]);
	}

	public string setEnabledState(int jutsuIndexSelected = -1) {

		setScrollingSpeed(ITEM_SCROLLING_SPEED);

		// Random.Range with int bounds excludes the upper bound, so -1 picks from 0 to 3.
		if (jutsuIndexSelected == -1) {
			//select an index selection to choose the current sprite
			spriteIndexSelected = Random.Range(0, jutsuNameList.Length);
		} else {
			spriteIndexSelected = jutsuIndexSelected;
		}

		this.GetComponent<SpriteRenderer>().sprite = spriteScrollList[spriteIndexSelected];
		scrollSpriteAnim.SetInteger("scroll_sprite_num", spriteIndexSelected);
		return(getJutsuName());
	}

	/**
	 * Sets the loot to have a spawn effect, and also makes the loot scroll
	 * into the hero origin once its spawned
	 */
	public string setLootSpawnAnimation() {
		setDisabledState();

		//select an index selection to choose the current sprite
		spriteIndexSelected = Random.Range(0, jutsuNameList.Length);
		this.GetComponent<SpriteRenderer>().sprite = spriteScrollList[spriteIndexSelected];
		scrollSpriteAnim.SetInteger("scroll_loot_spawn", spriteIndexSelected);

		playerController.pickupJutsuScroll(this.transform.gameObject, 1.5f);
		return(getJutsuName());
	}

	public void setDisabledState() {
		setScrollingSpeed(0);
		// -1 clears both animator parameters so no scroll animation runs while disabled.
		scrollSpriteAnim.SetInteger("scroll_sprite_num", -1);
		scrollSpriteAnim.SetInteger("scroll_loot_spawn", -1);
	}

	private IEnumerator activateCastingSliderBar(float duration) {

		this.castingSliderGameObj.GetComponent<RectTransform>().position = castingSliderPosActive;

		castingSlider.maxValue = duration;
		castingSlider.value = duration;
		while (castingSlider.value > 0) {
			castingSlider.value -= Time.deltaTime;
			yield return null ;
		}
		castingSlider.transform.position = castingSliderPosInactive;
	}
	
	public void castJutsu(GameObject heroObj) {
		switch (spriteIndexSelected) {
		//Fire
		case 0:
			playerController.setRightHandAnimation();
			castFireDragon(heroObj.transform.position);
			break;
		//Water
		case 1:
			// A shield is only raised when none is up. An HP of 1 means a single hit removes it.
			if (heroObj.GetComponentInChildren<PlayerController>().bubbleShieldHp <= 0) {
				playerController.setBubbleShieldAppear();
				//becomes active, will be destroyed once the object has struck the shield
				heroObj.GetComponentInChildren<PlayerController>().bubbleShieldHp = 1;
			}
			//propper release
			playerController.setRightHandAnimation();
			destroyJutsuItemObject();
			break;
		//Illusion
		case 2:
			playerController.setRightHandAnimation();
			audioIllusionSplit.Play();
			//set illusion appearence (top and btm)
			illusionHandlerScriptTop.setIllusionJutsuTopAppear();
			illusionHandlerScriptBtm.setIllusionJutsuBtmAppear();
			destroyJutsuItemObject();
			break;
		//Lightning
		case 3:
			playerController.setRightHandAnimation();

			// The item is not released here. The coroutine returns it to the pool once the 5 s
			// strike ends.
			StartCoroutine(castLightningStrikeIEnum(Time.time, lightningStrikeDuration, lightningStrikeEnemiesToHit));
			break;
		//Unknown
		default:
			Debug.Log ("Unknown index: " + spriteIndexSelected);
			destroyJutsuItemObject();
			break;
		}
	}

	private float lightningStrikeDuration = 5.0f;
	private float lightningStrikeEnemiesToHit = 1;

	private IEnumerator castLightningStrikeIEnum(float startTime, float executionTime, float numEnemiesToHit)
	{
		// With 0.3 s waits over 5 s, this gives about 17 strike waves, starting at time 0.
		while(Time.time - startTime <= executionTime) {
			List<GameObject> enemiesLoc = poolHandler.getActiveEnemies();

			//Strike enemies
			for (int i=0; i < numEnemiesToHit && i < enemiesLoc.Count; i++) {
				int randomTargetToHit = Random.Range(0, enemiesLoc.Count);

				GameObject lightningStrike = poolHandler.borrowLightningStrike(enemiesLoc[randomTargetToHit].transform.position);
				lightningStrike.GetComponent<AudioSource>().Play();

				// Each strike object goes back to the pool after 1 s.
				poolHandler.returnObjectToPool(lightningStrike, 1.0f);
			}
			yield return new WaitForSeconds(0.3f);
		}
		destroyJutsuItemObject();
	}

	public void castFireDragon(Vector3 heroCurrPos) {
		//Grabs the fire dragon gameobject
		GameObject fireballClone = (GameObject) Object.Instantiate(GameObject.Find("FireDragon"), new Vector3(heroCurrPos.x - 4f, heroCurrPos.y, heroCurrPos.z),Quaternion.identity);

		fireballClone.GetComponent<AudioSource>().Play();
		
		//Destroy timer
		Object.Destroy(fireballClone,5.0f);
		
		//Release the jutsu item
		destroyJutsuItemObject();
	}

	public void castFireball(Vector3 heroCurrPos) {
		//Grabs the fireball gameobject
		GameObject fireballClone = (GameObject) Object.Instantiate(GameObject.Find("FireballFlying"), heroCurrPos, Quaternion.identity);
		
		//Destroy timer
		Object.Destroy(fireballClone,1.8f);
		
		//Release the jutsu item
		destroyJutsuItemObject();
	}

	public void animateSlotFull() {
		SpriteRenderer jutsuBorderSprite = this.gameObject.GetComponentInChildren<SpriteRenderer> ();
		StartCoroutine(animateSlotFullIEnum(jutsuBorderSprite));
	}

	/// <summary>
	/// Blinks between 0.2 and 0.8 alpha every 0.1 s for about 0.9 s, then ends fully opaque.
	/// </summary>
	private IEnumerator animateSlotFullIEnum(SpriteRenderer sprite) {
		sprite.color = new Color (1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(0.1f);
		sprite.color = new Color (1f, 1f, 1f, 1f);
	}
	
	public void destroyJutsuItemObject() {
		// The whole parent object is pooled with no delay, so this scroll stops at once.
		poolHandler.returnObjectToPool(parentJutsuObj, 0f);
	}
}
