/* SavedGame.cs, the player's progress kept in the save file by FileHandler
 */
public class SavedGame {
	public int dash1000Count = 0;
	public int healthLv = 3;
	public string weaponEquipped = "";
	public int swordLaserLv = 0;
	public int swordLightningLv = 0;
	public int swordHeavyLv = 0;
	public int bestDistance = 0;
	public int bestScore = 0;
}
