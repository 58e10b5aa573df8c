using UnityEngine;

public class ProjectileFlying : MonoBehaviour {

    /// <summary>
    /// Units per second; the default of 0 leaves the object still.
    /// </summary>
    public int flySpeed = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.position += Vector3.right * flySpeed * Time.deltaTime;
    }
}
