using UnityEngine;

/* BackgroundScroll.cs, on each scrolling layer
 * Moves the layer's texture while the game runs; GameController sets scrollTime at game over to stop it.
 */
public class BackgroundScroll : MonoBehaviour {
	public float scrollSpeed;
	public float scrollTime = 0f;

	void Update () {
		if(scrollTime == 0f){
			Material material = GetComponent<Renderer>().material;
			material.mainTextureOffset = new Vector2((material.mainTextureOffset.x + scrollSpeed * Time.deltaTime) % 1f, 0f);
		}
	}
}
