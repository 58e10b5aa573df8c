/*
 * Start caches the GameController and the tagged player's PlayerController. Any 2D trigger contact
 * with an object whose name contains "enemy" or "WoodLog" then calls takeDamage(true) on that
 * player.
 */
using UnityEngine;

public class PlayerDamageHandler : MonoBehaviour {

    GameController gameController;
    PlayerController playerCtrlScript;

	// Use this for initialization
	void Start ()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        playerCtrlScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Matching is by substring, so names with a suffix such as "(Clone)" still match.
        if (other.gameObject.name.Contains("enemy"))
        {
            playerCtrlScript.takeDamage(true);
        } else if (other.gameObject.name.Contains("WoodLog"))
        {
            playerCtrlScript.takeDamage(true);
        }
   
    }
}
