/*
 * A burrowed zombie variant of ZombieNormal. Its trigger handler maps each kind of attack object,
 * matched by name, to a damage amount and a position offset passed to takeDamage. The
 * CollisionControl object instead disables it and returns it to pool 0. setEnabledState resets its
 * speed, its single hit point and its loot and energy chances whenever it is taken from the pool.
 * Kills are counted in the score handler's burrowed-zombie counter.
 */
using UnityEngine;

public class ZombieBurrowed : ZombieNormal {
	public const float LOOT_CHANCE_ENERGY = 0.07f;
	public const float LOOT_CHANCE_SCROLL = 0.04f;
	public const float LOOT_CHANCE_HEALTH = 0.02f;
	public const float BOUNTY_ENERGY = 0.25f;

	void OnTriggerEnter2D(Collider2D other) {
		// "LightningStrikeSword" must be tested before "LightningStrike", because the shorter name
		// is contained in the longer one and would otherwise catch the sword strike with only 1
		// damage.
		if (other.gameObject.name.Contains ("LightningStrikeSword")) {
			takeDamage (2, new Vector3 (transform.position.x + 2, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("LightningStrike")) {
			takeDamage (1, new Vector3 (transform.position.x + 3, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("LaserSlashSword")) {
			// Tells the weapon handler to play the laser's vanish animation and park it, and also
			// applies the laser's damage.
			weaponSpecialHandlerScript.setLaserDeath ();
			takeDamage (1, new Vector3 (transform.position.x + 2, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("Fireball")) {
			takeDamage (2, new Vector3 (transform.position.x + 3, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("FireDragon")) {
			takeDamage (3, new Vector3 (transform.position.x + 4, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("BubbleShield")) {
			takeDamage (3, new Vector3 (transform.position.x + 3, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("illusionJutsu")) {
			other.gameObject.GetComponent<IllusionHandler> ().takeDamage ();
			takeDamage (1, new Vector3 (transform.position.x + 3, transform.position.y, transform.position.z), 1.0f, true);
		}
		else if (other.gameObject.name.Contains ("UltraSlash")) {
			takeDamage (9, new Vector3 (transform.position.x + 3, transform.position.y, transform.position.z), 0.5f, false);
		}
		else if (other.gameObject.name == "CollisionControl") {
			setDisabledState ();
			poolHandler.returnObjectToPool (gameObject, 0);
		}
	}

	public override void setEnabledState() {
		walkSpeed = WALK_SPEED_ZOMBIE_BURROWED;
		hitPoint = 1;
		collider2D.enabled = true;
		zombieAnimator.SetTrigger ("zombie_walk");
		lootChanceEnergy = LOOT_CHANCE_ENERGY;
		lootChanceScroll = LOOT_CHANCE_SCROLL;
		lootChanceHealth = LOOT_CHANCE_HEALTH;
		bountyEnergy = BOUNTY_ENERGY;
	}

	public override void increasePlayerKillScore () {
		scoreHandlerScript.zombieBurrowedKill++;
	}
}
