using UnityEngine;

public class IntroLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Switches straight to level1 as soon as this scene starts.
		Application.LoadLevel("level1");
	}
	
}
