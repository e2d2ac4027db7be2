// Base of the tests: one engine world, reset between tests; a stub server on a free loopback port; the host's scenes.
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly StubServer Server = startServer();
	private static bool registered;
	private readonly string dataPath = Path.Combine(Path.GetTempPath(), "pathman-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("SERVER_URL", "http://127.0.0.1:" + Server.Port);
		World.Reset();
		MenuScreen.FromLevel = false;
		if (!registered)
		{
			Scenes.Register();
			registered = true;
		}
	}

	private static StubServer startServer()
	{
		var server = new StubServer(0);
		server.Start();
		return server;
	}

	// Starts the game as a returning player of that mode (tutorial done), unless told otherwise.
	protected void Start(GameMode mode, bool needTutorial = false, string scene = "LoadingScene")
	{
		PlayerData.FirstStart = false;
		PlayerData.Mode = mode;
		PlayerData.NeedTutorial = needTutorial;
		World.Start(scene);
	}

	// The mode's balance file as it ships in Resources.
	protected static string Resource(GameMode mode) =>
		File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", mode == GameMode.A ? "pathman.json" : "pathman_classic.json"));

	// Saves a version 9.0 copy of the mode's balance, changed by edit, where the game reads it first (the server's 1.0 doesn't replace it).
	protected static void SaveBalance(GameMode mode, Action<JsonData> edit)
	{
		PlayerData.Mode = mode;
		var json = JsonMapper.ToObject(Resource(mode));
		json["Version"] = "9.0";
		edit(json);
		File.WriteAllText(Balance.PathToBalance, json.ToJson());
	}

	// Runs host commands, as typed.
	protected void Do(params string[] commands)
	{
		foreach (var command in commands)
		{
			Program.Run(command);
		}
	}

	protected static string Screen => TextScreen.Render();

	protected static bool Logged(string text) => World.Lines.Any(l => l.Contains(text));

	public void Dispose()
	{
		World.Reset();
		try { Directory.Delete(dataPath, true); } catch { }
	}
}
