/*
 * Gives each test its own fresh data and cloud folders under the temp directory and points
 * GAME_DATA_DIR and GAME_CLOUD_DIR at them. It resets Engine before and after each test and fixes
 * the random seed at 1. Parallel runs are turned off because these environment variables are
 * shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test gets an empty persistent data folder and cloud folder and a fresh engine.
public abstract class GameTest : IDisposable
{
	protected readonly string _dataDir;
	protected readonly string _cloudDir;

	protected GameTest()
	{
		string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		_dataDir = Path.Combine(root, "data");
		_cloudDir = Path.Combine(root, "cloud");
		Directory.CreateDirectory(_dataDir);
		Directory.CreateDirectory(_cloudDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
		Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", _cloudDir);
		Engine.Reset();
		UnityEngine.Random.seed = 1;
	}

	public void Dispose()
	{
		Engine.Reset();
	}
}
