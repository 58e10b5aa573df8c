using UnityEngine;
using UnityEngine.UI;

/* Shop.cs, on MenuShop
 * Opens and closes the shop menu from the main menu scroll.
 */
public class Shop : MonoBehaviour {
	private Animator scrollMainMenuAnim;
	private Animator menuShopAnim;
	private AudioSource audioMenuSwoop;

	void Start () {
		scrollMainMenuAnim = GameObject.Find("ScrollMainMenu").GetComponent<Animator>();
		menuShopAnim = GetComponent<Animator>();
		audioMenuSwoop = GameObject.Find("AudioScrollSwoop").GetComponent<AudioSource>();

		transform.Find("BtnCancel").GetComponent<Button>().onClick.AddListener(() => {
			closeShopMenu();
		});
	}

	public void openShopMenu () {
		scrollMainMenuAnim.SetBool("main_menu_open", false);
		menuShopAnim.SetBool("main_menu_open", true);
		audioMenuSwoop.Play();
	}

	public void closeShopMenu () {
		menuShopAnim.SetBool("main_menu_open", false);
		scrollMainMenuAnim.SetBool("main_menu_open", true);
		audioMenuSwoop.Play();
	}

	// the shop is not needed once the game starts
	public void destroyObject () {
		Destroy(gameObject, 1.5f);
	}
}
