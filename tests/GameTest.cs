// Each test drives the game through the host's scene, with a save folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "ninja-test-" + Guid.NewGuid());
	protected GameHost host;

	protected GameTest () {
		Directory.CreateDirectory(saveDir);
		UnityEngine.Random.seed = 7;
	}

	protected void start () {
		host = new GameHost(saveDir);
	}

	protected T script<T> (string name) {
		return host.obj(name).GetComponent<T>();
	}

	protected GameController gameController { get { return script<GameController>("GameController"); } }
	protected PlayerController player { get { return script<PlayerController>("Hero"); } }
	protected ScoreHandler score { get { return script<ScoreHandler>("ScoreUI"); } }

	public void Dispose () {
		Directory.Delete(saveDir, true);
		Assert.Empty(Engine.exceptions);
	}
}
