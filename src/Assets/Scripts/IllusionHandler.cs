/*
 * Tracks the hit points of one illusion copy and drives its collider, animator triggers and sprite
 * tint. A spawn call arms it with two hit points, each takeDamage call removes one, and reaching
 * zero or a game over disarms it. Start caches the components these calls use, so it must run
 * first.
 */
using UnityEngine;

public class IllusionHandler : MonoBehaviour
{
	private const int ILLUSION_HP = 2;

	private PlayerController playerCtrl;
	private GameController gameCtrl;

	private Animator illusionAnimTop;
	private Animator illusionAnimBtm;
	private SpriteRenderer illusionSprite;
	private Animator illusionAnim;
	private BoxCollider2D illusionCollider;
	/// <summary>
	/// -1 marks an inactive illusion; the spawn methods set it to ILLUSION_HP and endIllusionJutsu
	/// resets it to -1.
	/// </summary>
	public int illusionHp = -1;
	
	// Use this for initialization
	void Start ()
	{
		playerCtrl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		gameCtrl = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		illusionAnim = this.GetComponent<Animator>();
		illusionSprite = this.GetComponent<SpriteRenderer>();
		illusionCollider = this.GetComponent<BoxCollider2D>();

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Checked every frame, so endIllusionJutsu repeats each frame while gameOver stays true.
		if (gameCtrl.gameOver) {
			endIllusionJutsu();
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!gameCtrl.gameOver) {
		}
	}

	public void takeDamage()
	{
		illusionHp = illusionHp - 1;
		// With 2 hp, the first hit leaves 1 and tints the sprite red; the second leaves 0 and ends
		// the illusion.
		if (illusionHp >= 1) {
			illusionSprite.color = new Color (1.0f, 0.0f, 0.0f, 1.0f);
		} else {
			endIllusionJutsu();
		}
	}
	
	public void endIllusionJutsu()
	{
		illusionCollider.enabled = false;
		illusionHp = -1;
		illusionAnim.SetTrigger ("destroy");
		illusionSprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}

	public void setIllusionJutsuTopAppear(){
		illusionHp = ILLUSION_HP;
		illusionCollider.enabled = true;
		illusionAnim.SetTrigger ("spawn_top");
		illusionSprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}

	public void setIllusionJutsuBtmAppear(){
		illusionHp = ILLUSION_HP;
		illusionCollider.enabled = true;
		illusionAnim.SetTrigger ("spawn_btm");
		illusionSprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
	}

	public void disableIllusionJutsuCollider(){
		illusionCollider.enabled = false;
	}

	public void enableIllusionJutsuCollider(){
		illusionCollider.enabled = true;
	}

}
