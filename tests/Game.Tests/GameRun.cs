using System;
using System.Diagnostics;
using System.IO;

// Runs the game the way a user does (the example host) with typed commands, and gives back what it printed.
public static class GameRun
{
	public static string Play(string dataDir, string cloudDir, params string[] commands)
	{
		return PlayWithHosts(dataDir, cloudDir, "s3.amazonaws.com=127.0.0.1:9", commands);
	}

	// hostMap points the level server at this machine (GAME_HOST_MAP); the default is a closed port.
	public static string PlayWithHosts(string dataDir, string cloudDir, string hostMap, params string[] commands)
	{
		string framework = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
		string config = Path.GetFileName(Path.GetDirectoryName(framework));
		string root = Path.GetFullPath(Path.Combine(framework, "..", "..", "..", "..", ".."));
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(root, "example", "bin", config, Path.GetFileName(framework), "Example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = dataDir,
		};
		info.Environment["GAME_DATA_DIR"] = dataDir;
		info.Environment["GAME_CLOUD_DIR"] = cloudDir;
		info.Environment["GAME_HOST_MAP"] = hostMap;
		info.Environment["GAME_RANDOM_SEED"] = "1";
		using Process p = Process.Start(info);
		var error = p.StandardError.ReadToEndAsync();
		foreach (string c in commands) p.StandardInput.WriteLine(c);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output + error.Result;
	}
}
