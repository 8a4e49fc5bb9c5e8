// Drives the game through the start program's scenes and typed commands, one fresh data folder a test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "cricket-tests", Guid.NewGuid().ToString("N")));
		foreach (string setting in new[] { "GAME_OFFLINE", "ADS_NO_FILL", "GAME_WWW_ROOT", "GAME_REALTIME" })
			Environment.SetEnvironmentVariable(setting, null);
		Environment.SetEnvironmentVariable("PLAYGAMES_ROOM_PORT", "27611");
		Console.SetOut(log);
		Engine.Reset(1);
		PluginStandIns.Reset();
		Scenes.Register();
	}

	/// <summary>Starts the game and waits through the splash to the main menu.</summary>
	protected void Launch()
	{
		Engine.LoadScene("Splash");
		Run("wait 11");
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
			GameConsole.Execute(command);
	}

	protected string Show()
	{
		return GameConsole.Show();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}
}
