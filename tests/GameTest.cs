// Each test drives the game through the host's scene, with a save folder of its own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Dispose restores the console, deletes the save folder, and fails the test if the engine recorded
/// any exception.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "ninja-test-" + Guid.NewGuid());
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected GameHost host;

	protected GameTest () {
		Directory.CreateDirectory(saveDir);
		// Console output and Engine state are process-wide, which is why the assembly runs tests
		// one at a time.
		Console.SetOut(output);
		// A fixed seed makes every Random draw repeat from run to run.
		UnityEngine.Random.seed = 7;
	}

	protected void start (SavedGame savedGame = null) {
		if(savedGame != null){
			// The path is set here because the host sets it only when it is built, after the file
			// is written.
			Application.persistentDataPath = saveDir;
			FileHandler.writeJsonSaveFile(savedGame);
		}
		// A second start first requires that the previous host recorded no exceptions.
		if(host != null) Assert.Empty(Engine.exceptions);
		host = new GameHost(saveDir);
	}

	protected void startRun (SavedGame savedGame = null) {
		start(savedGame);
		Assert.Null(host.click("BtnStart"));
	}

	// what the game has logged so far
	protected string log { get { return output.ToString(); } }

	protected T script<T> (string name) {
		return host.obj(name).GetComponent<T>();
	}

	// the objects that the host's find lists
	protected GameObject[] found (string text) {
		// Gives one object per printed line, looked up by the #ID in front.
		return host.find(text).Split('\n').Select(line => host.obj(line.Split(' ')[0])).ToArray();
	}

	protected static string id (GameObject obj) {
		return "#" + obj.GetInstanceID();
	}

	protected GameController gameController { get { return script<GameController>("GameController"); } }
	protected PoolHandler pool { get { return script<PoolHandler>("GameController"); } }
	protected PlayerController player { get { return script<PlayerController>("Hero"); } }
	protected ScoreHandler score { get { return script<ScoreHandler>("ScoreUI"); } }
	protected Vector3 heroPos { get { return host.obj("Hero").transform.position; } }

	// the first zombie that the game has spawned
	protected GameObject firstZombie () {
		return pool.getActiveEnemies().First();
	}

	// a scroll of one kind on the road, as the tutorial puts one there
	protected GameObject scrollOnRoad (int kind) {
		GameObject scrollObj = pool.borrowJutsuScroll(new Vector3(5, -2, 6));
		scrollObj.GetComponentInChildren<JutsuScroll>().setEnabledState(kind);
		return scrollObj.transform.Find("JutsuScroll").gameObject;
	}

	public void Dispose () {
		Console.SetOut(console);
		// The console and the folder are restored before the assert, so a failing check still
		// cleans up.
		Directory.Delete(saveDir, true);
		Assert.Empty(Engine.exceptions);
	}
}
