/*
 * A fast, three-point zombie built on ZombieNormal whose trigger handler reacts only to
 * FireDragon, UltraSlash and the CollisionControl boundary. Every other weapon passes through it
 * without effect, and kills count toward a separate group score.
 */
using System;
using UnityEngine;

public class ZombieGroup : ZombieNormal 
{
	public const float LOOT_CHANCE_ENERGY 	= 0.1f;
	public const float LOOT_CHANCE_SCROLL	= 0.07f;
	public const float LOOT_CHANCE_HEALTH	= 0.03f;
	public const float BOUNTY_ENERGY 	  	= 0.5f;


	private void OnTriggerEnter2D (Collider2D other) 
	{
		if(other.gameObject.name.Contains("FireDragon"))
		{
			takeDamage(3, new Vector3(transform.position.x + 4, transform.position.y, transform.position.z), 1);
		}
		else if(other.gameObject.name.Contains("UltraSlash"))
		{
			takeDamage(9, new Vector3(transform.position.x + 3, transform.position.y, transform.position.z), 0.5f, false);
		}
		else if(other.gameObject.name == "CollisionControl")
		{ 
			// Unlike the other variants it goes back to the pool with 2 and without calling
			// setDisabledState first.
			poolHandler.returnObjectToPool(gameObject, 2);
		}
	}


	override public void setEnabledState()
	{
		walkSpeed 			= WALK_SPEED_ZOMBIE_GROUP;
		hitPoint  			= 3;
		GetComponent<Collider2D>().enabled = true;

		//Loot Flags for player kill
		lootChanceEnergy	= LOOT_CHANCE_ENERGY;
		lootChanceScroll	= LOOT_CHANCE_SCROLL;
		lootChanceHealth	= LOOT_CHANCE_HEALTH;
		bountyEnergy		= BOUNTY_ENERGY;
	}
	

	override public void increasePlayerKillScore()
	{
		scoreHandlerScript.zombieGroupKill++;
	}
}
