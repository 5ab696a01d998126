using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start program in a fresh process with the commands a player types, on a save file of its
/// own, and gives back what it printed. Runs made by one instance share that save, like restarts.
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "balldrop-" + Guid.NewGuid().ToString("N") + ".prefs");
	public readonly Dictionary<string, string> Env = new Dictionary<string, string> { { "UNITY_SEED", "7" } };

	public string Play(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "BallDrop.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.Environment["UNITY_PREFS"] = Prefs;
		foreach (KeyValuePair<string, string> pair in Env)
		{
			info.Environment[pair.Key] = pair.Value;
		}
		using (Process process = Process.Start(info))
		{
			process.StandardInput.Write(string.Join("\n", commands) + "\n");
			process.StandardInput.Close();
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output + error.Result;
		}
	}

	public void Dispose()
	{
		File.Delete(Prefs);
	}
}
