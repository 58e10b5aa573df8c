using UnityEngine;

public class PoolGenericIndex : MonoBehaviour {

    /// <summary>
    /// Slot index in the owning pool list.
    /// </summary>
    public int poolIndexLoc = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
