using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start program does (its scenes, its commands), in simulated frames, against the
// server stand-in started in this process. The engine's state is static, so tests run one at a time.
public static class Play
{
	public const float Frame = 1f / 30f;

	static GameServer.Server server;

	public static GameServer.Server Server { get { return server; } }

	// A new device (save and settings folder, and the IDs a new process would not hold yet) and sign-in
	// setting, then the first scene.
	public static void Start(string scene = "CI", string googleAccount = null)
	{
		GameInfo.guestID = string.Empty;
		GameInfo.googlePlusID = string.Empty;
		GameInfo.lastRankingListUpdateTime = DateTime.MinValue;
		if (server == null)
		{
			server = GameServer.Server.Start(0, NewFolder());
			Environment.SetEnvironmentVariable("GAME_AUTH_SERVER_URL", server.Url);
			Environment.SetEnvironmentVariable("GAME_TOKENINFO_URL", server.Url + "/oauth2/v3/tokeninfo");
			Program.RegisterScenes();
		}
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", NewFolder());
		Environment.SetEnvironmentVariable("GAME_GOOGLE_ACCOUNT", googleAccount);
		EngineLoop.LoadScene(scene);
	}

	static string NewFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// Frames for that much game time; the server's replies arrive in real time, so each frame yields a little.
	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
			Step();
	}

	static void Step()
	{
		EngineLoop.Step(Frame);
		Thread.Sleep(1);
	}

	// Frames until the condition holds; false if it doesn't within that much game time, nor within a third
	// of it in real time (the server's replies take real time, however loaded the machine).
	public static bool Until(Func<bool> done, float seconds = 30f)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; t < seconds || clock.Elapsed.TotalSeconds < seconds / 3; t += Frame)
		{
			if (done())
				return true;
			Step();
		}
		return done();
	}

	public static bool Shows(string panel)
	{
		return Screen().Contains("[" + panel + "]");
	}

	public static string Screen()
	{
		return Program.Screen();
	}

	// The host's `send`: a message to the active object of that name ("A/B" for a child).
	public static void Send(string target, string method, object argument = null)
	{
		GameObject found = Program.FindActive(target);
		Assert.True(found != null, "no active object " + target + "\n" + Screen());
		found.SendMessage(method, argument, SendMessageOptions.RequireReceiver);
		Step();
	}
}
