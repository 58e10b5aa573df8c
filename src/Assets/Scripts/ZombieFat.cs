/*
 * A heavier zombie variant that reuses ZombieNormal's movement, damage, loot and pooling logic but
 * has its own hit table with shorter pushback offsets. It has five hit points when walking and
 * seven when running, a slower walk, larger scroll and health chances and a bigger energy bounty.
 * Unity calls this class's trigger handler, which maps the hitting object's name to a damage
 * amount and pushback target for the inherited takeDamage. Its overrides also play the death sound
 * and count kills in a separate score field.
 */
using System;
using UnityEngine;

public class ZombieFat : ZombieNormal
{
	public const float LOOT_CHANCE_ENERGY 	= 0.1f;
	public const float LOOT_CHANCE_SCROLL	= 0.07f;
	public const float LOOT_CHANCE_HEALTH	= 0.03f;
	public const float BOUNTY_ENERGY		= 0.5f;

	private void OnTriggerEnter2D (Collider2D other) 
	{
		// Names are matched by substring from the top, so "left_hand_heavy" is tested before
		// "left_hand" and "LightningStrikeSword" before "LightningStrike"; in the other order the
		// longer names would fall into the weaker branch.
		if(other.gameObject.name.Contains("left_hand_heavy"))
		{
			audioCut.Play();
			takeDamage(2, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("left_hand"))
		{
			audioCut.Play();
			takeDamage(1, new Vector3(transform.position.x + 0.4f, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("Shuriken"))
		{
			// Destroys the shuriken's parent object on its first hit here, while the Kunai branch
			// below removes nothing.
			Destroy(other.gameObject.transform.parent.gameObject);
			takeDamage(1, new Vector3(transform.position.x + 0.4f, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("Kunai"))
		{
			takeDamage(1, new Vector3(transform.position.x + 0.4f, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("LaserSlashSword"))
		{
			weaponSpecialHandlerScript.setLaserDeath();
			takeDamage(1, new Vector3(transform.position.x + 0.4f, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("LightningStrikeSword"))
		{
			takeDamage(2, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("LightningStrike"))
		{
			takeDamage(1, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("Fireball"))
		{
			takeDamage(2, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("FireDragon"))
		{
			takeDamage(3, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("BubbleShield"))
		{
			takeDamage(3, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("illusionJutsu"))
		{
			other.gameObject.GetComponent<IllusionHandler>().takeDamage();
			takeDamage(1, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("UltraSlash"))
		{
			audioCut.Play();
			// A kill from this hit passes increaseMp false, so no bountyEnergy is granted, and 0.5
			// halves every loot threshold, e.g. energy from 0.1 to 0.05.
			takeDamage(9, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 0.5f, false);
		}
		else if(other.gameObject.name == "CollisionControl")
		{
			// The zombie is disabled before being handed back to the pool, so a reused instance
			// starts with speed 0, no pushback and a white sprite.
			setDisabledState();
			poolHandler.returnObjectToPool(gameObject, 0);
		}
	}

	override public void setDeath()
	{
		base.setDeath();

		//AudioObj
		audioDeath.Play();
	}

	override public void setEnabledState()
	{
		walkSpeed 			= WALK_SPEED_ZOMBIE_FAT;
		// Two heavy punches (2 each) leave 1 point and a third hit kills; each survived hit also
		// cuts walkSpeed by 0.5, e.g. 4 to 3.5.
		hitPoint  			= 5;
		GetComponent<Collider2D>().enabled = true;
		zombieAnimator.SetTrigger("zombie_walk");

		//Loot Flags for player kill
		lootChanceEnergy	= LOOT_CHANCE_ENERGY;
		lootChanceScroll	= LOOT_CHANCE_SCROLL;
		lootChanceHealth	= LOOT_CHANCE_HEALTH;
		bountyEnergy		= BOUNTY_ENERGY;
	}


	override public void setEnableStateRun(int walkSpeedIncrement = 0)
	{
		walkSpeed 			= WALK_SPEED_ZOMBIE_GROUP + walkSpeedIncrement;
		// Running adds the caller's increment to the group speed and raises hit points to seven;
		// the loot fields keep whatever values were last set.
		hitPoint  			= 7;
		GetComponent<Collider2D>().enabled = true;
		zombieAnimator.SetTrigger("zombie_run");
		runDirtAnim.SetTrigger("zombie_run");
	}

	override public void increasePlayerKillScore()
	{
		scoreHandlerScript.zombieFatKill++;
	}
}
