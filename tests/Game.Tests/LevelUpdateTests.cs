/*
 * Tests the level update check that the game runs at start. A local HTTP server on a free port
 * stands in for the level host: Serve passes that host mapping to a callback that starts the game
 * process, and stops serving when the game has finished. The first test checks that the file cache
 * follows the download, is kept when the host is unreachable and is kept when the file is of an
 * unknown version. The second test loads a cached update in this process and checks it reaches the
 * level's version and difficulty.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class LevelUpdateTests : GameTest
{
	// The level server's file: file version, entry count, then level id, level version and difficulty modifier.
	static byte[] LevelData(int fileVersion, int id, int version, float modifier)
	{
		MemoryStream m = new MemoryStream();
		using (BinaryWriter w = new BinaryWriter(m))
		{
			w.Write(fileVersion);
			w.Write(1);
			w.Write((ushort)id);
			w.Write((ushort)version);
			w.Write(modifier);
		}
		return m.ToArray();
	}

	// Serves one file to every GET on a free port of this machine while the game runs.
	static string Serve(byte[] file, Func<string, string> run)
	{
		// Binding to port 0 lets the system pick a free port. The probe is then stopped so
		// HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// GetContext blocks until a request comes in. Disposing the server at the end of Serve
		// makes it throw, and the empty catch ends the thread.
		Thread t = new Thread(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = server.GetContext();
					c.Response.OutputStream.Write(file, 0, file.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		});
		t.Start();
		return run("s3.amazonaws.com=127.0.0.1:" + port);
	}

	[Fact]
	public void StartDownloadsAndCachesUpdatesAndKeepsTheCacheWhenTheServerIsDownOrTheFileIsOfAnotherVersion()
	{
		string cache = Path.Combine(_dataDir, "level_data.txt");
		string output = Serve(LevelData(1, 2, 3, 0.5f), hosts => GameRun.PlayWithHosts(_dataDir, _cloudDir, hosts, "wait 1"));
		Assert.Contains("Level data updated", output);
		byte[] cached = File.ReadAllBytes(cache);
		Assert.Equal(LevelData(1, 2, 3, 0.5f), cached);

		// Play's default host mapping points at a closed port, so the download fails and the
		// cached bytes must stay the same.
		output = GameRun.Play(_dataDir, _cloudDir, "wait 1");
		Assert.Contains("Level data update failed", output);
		Assert.Equal(cached, File.ReadAllBytes(cache));

		// File version 2 is rejected even though it carries a newer level version 9, so the cache
		// keeps version 3.
		output = Serve(LevelData(2, 2, 9, 0.1f), hosts => GameRun.PlayWithHosts(_dataDir, _cloudDir, hosts, "wait 1"));
		Assert.Contains("Incorrect version", output);
		Assert.Contains("Level data update failed", output);
		Assert.Equal(cached, File.ReadAllBytes(cache));
	}

	[Fact]
	public void ALevelWithANewerUpdateLoadsWithItsDifficultyAndReportsItsVersion()
	{
		File.WriteAllBytes(Path.Combine(_dataDir, "level_data.txt"), LevelData(1, 2, 3, 0.5f));
		// The updater reads the cache before progress is set up, so the level directory already
		// carries the update: level 2 reports version 3, while level 1 keeps version 1.
		LevelUpdater.Initialize();
		GRCognito.Initialize();
		_TEMP_Progress.Initialize();
		Assert.Equal(3, _TEMP_Progress.levelsDirectory.organizedLevels[2].version);
		Assert.Equal(1, _TEMP_Progress.levelsDirectory.organizedLevels[1].version);

		Engine.RegisterScene("game", GameScene.Build);
		LevelConfig.levelId = 2;
		Application.LoadLevel("game");
		Engine.Step(1f / 30f);
		Assert.Equal(0.5f, UnityEngine.Object.FindObjectOfType<LevelManager>().difficultyModifier);
	}
}
