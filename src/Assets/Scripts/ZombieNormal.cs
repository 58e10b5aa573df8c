/*
 * Drives a pooled enemy that walks left across the screen, reacts to weapon triggers by name, and
 * dies, scores and drops loot. Start caches scene objects found by tag or name, so those objects
 * must exist when the zombie starts. Each frame Update either walks it left at walkSpeed or, after
 * a survived hit, slides it right until a stored x target is reached. Trigger hits feed
 * takeDamage, which shows a damage number, lowers hitPoint and either starts that pushback or runs
 * the kill sequence. The state setters reset fields between uses from the pool, and subclasses
 * override them and the death and score hooks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZombieNormal : MonoBehaviour 
{
	/// <summary>
	/// Set by takeDamage on a survived hit and cleared by Update once x reaches
	/// takeDamagePushBackDist.x; while it is set, walking is suspended.
	/// </summary>
	public bool    	takeDamageFlag;
	public Vector3 	takeDamagePushBackDist;
	public int	   	poolIndexLoc;
	public float   	walkSpeed;

	/// <summary>
	/// Instance fields rather than constants, read by subclasses as base speeds: 6.5 for a normal
	/// walker, 4 for the fat one and 13 for runners.
	/// </summary>
	protected float WALK_SPEED_ZOMBIE1 				= 6.5f;
	protected float WALK_SPEED_ZOMBIE_FAT 			= 4f;
	protected float WALK_SPEED_ZOMBIE_BURROWED		= 6.5f;
	protected float WALK_SPEED_ZOMBIE_GROUP			= 13;

	/// <summary>
	/// These defaults are overwritten by the state setters; the loot chances act as cumulative
	/// thresholds in spawnLoot, not independent odds.
	/// </summary>
	public float   	hitPoint 						= 2;
	public float    lootChanceEnergy				= 0.1f;
	public float   	lootChanceScroll				= 0.03f;
	public float   	lootChanceHealth 				= 0.01f;
	public float  	bountyEnergy					= 0.15f;

	private GUIText	damageText;
	private GUIText damageTextShadow;
	private BoxCollider2D hitBox;
	private Slider	hpSlider;
	private Text	hpText;	

	protected PlayerController		playerCtrl;
	protected PoolHandler			poolHandler;
	protected Animator				zombieAnimator;
	protected SpriteRenderer		zombieSprite;
	protected ScoreHandler			scoreHandlerScript;
	protected GameController		gameCtrl;
	protected AudioSource			audioDeath;
	protected AudioSource			audioCut;
	protected GameObject			runDirtObj;
	protected Animator				runDirtAnim;
	protected WeaponSpecialHandler	weaponSpecialHandlerScript;


	void Start()
	{
		playerCtrl				= GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		gameCtrl				= GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		poolHandler				= GameObject.FindGameObjectWithTag("GameController").GetComponent<PoolHandler>();
		scoreHandlerScript		= GameObject.Find("ScoreUI").GetComponent<ScoreHandler>();
		zombieAnimator			= gameObject.GetComponent<Animator>();
		zombieSprite			= gameObject.GetComponent<SpriteRenderer>();
		weaponSpecialHandlerScript	= GameObject.Find("BtnWeaponSpecial").GetComponent<WeaponSpecialHandler>();


		//Running Zombie
		if(transform.Find("dirt") != null)
		{
			runDirtObj				= transform.Find("dirt").gameObject;
			runDirtAnim				= runDirtObj.GetComponent<Animator>();
		}

		//Sound
		audioDeath				= GetComponent<AudioSource>();
		audioCut				= GameObject.Find("AudioCutSingle").GetComponent<AudioSource>();
	}

	void Update()
	{
		if (takeDamageFlag) 
		{   
			// Pushback moves right at a fixed 10 units per second whatever walkSpeed is; a target
			// 2 units away takes 0.2 seconds.
			transform.position += Vector3.right * 10 * Time.deltaTime;   
			if(transform.position.x >= takeDamagePushBackDist.x)
			{  
				// Each survived hit leaves the zombie 0.5 slower until a state setter assigns
				// walkSpeed again.
				walkSpeed -= 0.5f;
				zombieSprite.color = new Color(1, 1, 1, 1);
				takeDamageFlag = false;
			}
		}
		else
		{
			transform.position += Vector3.left * walkSpeed * Time.deltaTime;
		}
	}


	void OnTriggerEnter2D (Collider2D other) 
	{
		// Substring tests run top-down, so longer names such as "left_hand_heavy" and
		// "LightningStrikeSword" are checked before the shorter names they contain.
		if(other.gameObject.name.Contains("left_hand_heavy"))
		{
			audioCut.Play();
			takeDamage(2, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("left_hand"))
		{
			audioCut.Play();
			takeDamage(1, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("Kunai"))
		{
			takeDamage(1, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("LaserSlashSword"))
		{
			weaponSpecialHandlerScript.setLaserDeath();
			takeDamage(1, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("LightningStrikeSword"))
		{
			takeDamage(2, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("LightningStrike"))
		{
			takeDamage(1, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("Fireball"))
		{
			takeDamage(2, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("FireDragon"))
		{
			takeDamage(3, new Vector3(transform.position.x + 4, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("BubbleShield"))
		{
			takeDamage(2, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("illusionJutsu"))
		{
			other.gameObject.GetComponent<IllusionHandler>().takeDamage();
			takeDamage(1, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("ShurikenJutsu"))
		{
			Debug.LogError(gameObject.name + " hit " + other.gameObject.name);
			takeDamage(3, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("UltraSlash"))
		{
			audioCut.Play();
			// Nine damage is more than any hit point value set in these files, so it kills at
			// once, with no MP bounty and halved loot odds.
			takeDamage(9, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 0.5f, false);
		}
		else if(other.gameObject.name == "CollisionControl")
		{
			setDisabledState();
			poolHandler.returnObjectToPool(gameObject, 0);
		}
	}

	/// <summary>
	/// The third argument scales every loot threshold in spawnLoot, and the fourth decides whether
	/// a kill grants bountyEnergy as MP. A hit on a zombie already being pushed back replaces its
	/// pushback target with the new one.
	/// </summary>
	public void takeDamage(float damageTaken, Vector3 pushBackDistance, float spawnLootChance=1, bool increaseMp=true)
	{
		zombieSprite.color = new Color(1, 0, 0, 1);

		//Show Damage Indicator
		poolHandler.returnObjectToPool(poolHandler.borrowDamageObj(damageTaken.ToString(), transform.position), 0.7f);

		hitPoint -= damageTaken;

		// setDeath disables the collider before loot spawns, so no further trigger hits arrive
		// during the death animation; a normal walker at 2 points dies to one heavy punch.
		if(hitPoint <= 0)
		{
			if(increaseMp)
			{
				playerCtrl.increaseMpValue(bountyEnergy);
			}
			
			increasePlayerKillScore();
			setDeath ();
			
			spawnLoot(spawnLootChance);
			
			poolHandler.returnObjectToPool(gameObject, 0.75f);
		}
		else
		{
			takeDamageFlag = true;
			takeDamagePushBackDist = pushBackDistance;						
		}
	}

	public void spawnLoot(float spawnLootChance)
	{
		// A single random draw in [0,1] is compared against running sums, so at most one kind of
		// loot drops. With base values 0.1, 0.03 and 0.01 at scale 1, a draw up to 0.1 gives
		// energy, up to 0.13 a scroll and up to 0.14 health, and anything higher gives nothing; a
		// scale of 0.5 gives 0.05, 0.065 and 0.07.
		float spawnChance = UnityEngine.Random.value;


		if(spawnChance <= lootChanceEnergy * spawnLootChance)
		{ 
			//Indicator
			poolHandler.returnObjectToPool(poolHandler.borrowDamageObj("<color=cyan><size=30>+1</size></color>", new Vector3(transform.position.x + 0.5f, transform.position.y + 0.2f, transform.position.z)), 0.7f);

			//MP
			GameObject mpWrapper = (GameObject) Instantiate( GameObject.Find("EnergyWrapper") ); 
			mpWrapper.transform.position = transform.position;
			playerCtrl.increaseMpValue(1);
			Destroy(mpWrapper, 1);

		}
		
		else if(spawnChance <= (lootChanceEnergy + lootChanceScroll) * spawnLootChance)
		{ 
			// A scroll drops only if none is pending and the player has a free jutsu slot; setting
			// lootSpawnActive first blocks further scroll drops until other code clears it.
			if(!playerCtrl.lootSpawnActive && !playerCtrl.checkJutsuSlotFull())
			{
				playerCtrl.lootSpawnActive = true;
				GameObject lootScroll  = poolHandler.borrowJutsuScroll(transform.position);
				// No scroll animation runs if the pool has nothing to lend.
				if(lootScroll != null)
				{
					lootScroll.GetComponentInChildren<JutsuScroll>().setLootSpawnAnimation();
				}
			}
		}
		
		else if(spawnChance <= (lootChanceEnergy + lootChanceScroll + lootChanceHealth) * spawnLootChance)
		{ 

			//Indicator
			poolHandler.returnObjectToPool(poolHandler.borrowDamageObj("<color=lime><size=30>+1</size></color>", new Vector3(transform.position.x + 0.5f, transform.position.y + 0.2f, transform.position.z)), 0.7f);

			//HP
			GameObject healthWrapper = (GameObject) Instantiate( GameObject.Find("RiceballWrapper") ); 
			healthWrapper.transform.position = transform.position;
			playerCtrl.increaseHpValue(1);
			Destroy(healthWrapper, 1.5f);
			
		}
	}

	/// <summary>
	/// Disables the collider first so a dying zombie stops receiving hits, then clears stale
	/// triggers so that only the death animation fires.
	/// </summary>
	virtual public void setDeath()
	{
		GetComponent<Collider2D>().enabled = false;
		resetAnimation();
		zombieAnimator.SetTrigger("zombie_death");
	}


	public void setWalk()
	{
		resetAnimation();
		zombieAnimator.SetTrigger("zombie_walk");
	}

	public void setSleeping()
	{
		resetAnimation();
		zombieAnimator.SetTrigger("zombie_sleeping");
	}

	/// <summary>
	/// Clears pending triggers so a queued walk or run cannot override the next state; the run
	/// triggers are reset only when a dirt child exists.
	/// </summary>
	public void resetAnimation()
	{
		zombieAnimator.ResetTrigger("zombie_walk");
		zombieAnimator.ResetTrigger("zombie_death");
		if(runDirtObj != null)
		{
			zombieAnimator.ResetTrigger("zombie_run");
			runDirtAnim.ResetTrigger("zombie_run");
		}
	}


	/// <summary>
	/// Puts the instance into an inert state for pooling: stopped, two hit points, no collider, no
	/// pushback, cleared triggers, a white sprite and hidden dirt.
	/// </summary>
	public void setDisabledState()
	{
		walkSpeed 			= 0;
		hitPoint  			= 2;
		if(runDirtObj!= null)
		{
			runDirtObj.renderer.enabled = false;
		}
		GetComponent<Collider2D>().enabled = false;
		takeDamageFlag		= false;
		resetAnimation();
		zombieSprite.color = new Color(1, 1, 1, 1);
	}

	virtual public void setEnabledState()
	{
		walkSpeed 			= WALK_SPEED_ZOMBIE1;
		hitPoint  			= 2;
		GetComponent<Collider2D>().enabled = true;
		zombieAnimator.SetTrigger("zombie_walk");
	}

	/// <summary>
	/// Run mode adds walkSpeedIncrement to the base 13, e.g. 2 gives 15, and also starts the dirt
	/// animation, so it relies on the runDirtAnim found in Start.
	/// </summary>
	virtual public void setEnableStateRun(int walkSpeedIncrement = 0)
	{
		walkSpeed 			= WALK_SPEED_ZOMBIE_GROUP + walkSpeedIncrement;
		hitPoint  			= 3;
		GetComponent<Collider2D>().enabled = true;
		zombieAnimator.SetTrigger("zombie_run");
		runDirtAnim.SetTrigger("zombie_run");
	}

	/// <summary>
	/// Called on each kill from takeDamage; variants override it to count into their own score
	/// field.
	/// </summary>
	virtual public void increasePlayerKillScore()
	{
		scoreHandlerScript.zombieNormalKill++;
	}
}
