/*
 * Tracks a run's score on ScoreUI: each frame in one of four running execution modes adds 10 m per
 * second to a float and shows its whole metres. Kill and scroll counters are public and are not
 * raised here; gold and total are derived from them on demand, checkAndWriteHighestScores stores
 * improved bests in InitialSetup's SavedGame and writes the file, and resetScore zeroes
 * everything.
 */
using UnityEngine;
using UnityEngine.UI;

/* ScoreHandler.cs, on ScoreUI
 * Counts the distance run, the zombies killed and the scrolls collected, and keeps the best scores.
 */
public class ScoreHandler : MonoBehaviour {
	public const float METRES_PER_SECOND = 10f;

	public int distanceTravelled = 0;
	public int zombieNormalKill = 0;
	public int zombieFatKill = 0;
	public int zombieBurrowedKill = 0;
	public int zombieGroupKill = 0;
	public int scrollCollected = 0;

	private float distanceRun = 0f;
	private GameController gameController;
	private InitialSetup initialSetupScript;
	private Text distanceText;
	private Text bestScoreText;

	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		initialSetupScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<InitialSetup>();
		distanceText = GetComponent<Text>();
		bestScoreText = transform.Find("BestScore").GetComponent<Text>();
		bestScoreText.text = "Best: " + initialSetupScript.getSavedGame().bestScore;
	}

	void Update () {
		switch(gameController.getGameExecutionMode()){
			case GameController.EXECUTION_NORMAL:
			case GameController.EXECUTION_SLOWMO:
			case GameController.EXECUTION_ULTRA_SLASH:
			case GameController.EXECUTION_POWER_DASH:
				distanceRun += METRES_PER_SECOND * Time.deltaTime;
				distanceTravelled = (int)distanceRun;
				distanceText.text = distanceTravelled + "m";
				break;
		}
	}

	public int getTotalZombieKilled () {
		return zombieNormalKill + zombieFatKill + zombieBurrowedKill + zombieGroupKill;
	}

	// gold for each zombie kind killed
	public int getTotalGoldEarned () {
		// For example, 2 normal, 1 fat and 1 burrowed kill give 2 + 3 + 2 = 7 gold.
		return zombieNormalKill + zombieGroupKill + zombieBurrowedKill * 2 + zombieFatKill * 3;
	}

	public int getTotalScore () {
		// Continuing that example with 100 m and 1 scroll: 100 + 4 × 10 + 20 + 7 = 167.
		return distanceTravelled + getTotalZombieKilled() * 10 + scrollCollected * 20 + getTotalGoldEarned();
	}

	// keep the best distance and score in the save file
	public void checkAndWriteHighestScores () {
		SavedGame savedGame = initialSetupScript.getSavedGame();
		if(distanceTravelled > savedGame.bestDistance){
			savedGame.bestDistance = distanceTravelled;
		}
		// Each best is compared on its own, so the saved best distance and best score can come
		// from different runs.
		if(getTotalScore() > savedGame.bestScore){
			savedGame.bestScore = getTotalScore();
		}
		FileHandler.writeJsonSaveFile(savedGame);
	}

	public void resetScore () {
		distanceRun = 0f;
		distanceTravelled = zombieNormalKill = zombieFatKill = zombieBurrowedKill = zombieGroupKill = scrollCollected = 0;
	}

	public void setBestScoreMenuDisplay (bool show) {
		bestScoreText.gameObject.SetActive(show);
	}
}
