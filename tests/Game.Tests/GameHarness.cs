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
	static StringWriter output;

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
		output = new StringWriter();
		Console.SetOut(output);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", NewFolder());
		Environment.SetEnvironmentVariable("GAME_GOOGLE_ACCOUNT", googleAccount);
		EngineLoop.LoadScene(scene);
	}

	// What the game has printed since the start (its log, the URLs it opened), as the start program shows it.
	public static string Output()
	{
		return output.ToString();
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
	// of it in real time (the server's replies take real time, however loaded the machine). The default is
	// generous: short limits only where a test expects a thing not to happen or soon.
	public static bool Until(Func<bool> done, float seconds = 120f)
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

	// At the login screen of a device not signed in to Google: OK on the box saying the Google login failed.
	public static void OKGoogleLoginFailed()
	{
		Assert.True(Until(() => Shows("Panel MessageBox")), Screen());
		Send("Panel MessageBox", "OnOK");
	}

	// A new device logs in (as a guest unless signed in to Google) and creates a character.
	public static void NewCharacter(string googleAccount = null)
	{
		Start(googleAccount: googleAccount);
		CreateCharacter();
	}

	// From the login screen of a new device: a character named Hero, created and landed in the Tutorial.
	public static void CreateCharacter()
	{
		LogIn("Button Create Character");
		Assert.True(Until(() => Shows("Panel CreateCharacter")), Screen());
		Send("Panel CreateCharacter/Tab Avatar/Button Select Avatar", "OnClick");
		Program.FindActive("Panel CreateCharacter/Tab Name/Input Name").GetComponent<UIInput>().value = "Hero";
		Send("Panel CreateCharacter/Tab Name/Button Create", "OnClick");
		Assert.True(Until(() => Shows("Panel Tutorial") && Arrived<Tutorial>()), Screen());
	}

	// From the Tutorial: pause, exit, yes (to leaving it unrewarded), to the Checkpoint.
	public static void AtCheckpoint()
	{
		Send("Button Pause", "OnClick");
		Send("Panel Pause/Button Exit", "OnClick");
		Assert.Contains(Localization.Get("tutorial_exit_msg"), Screen());
		Send("Panel MessageBox/Button Yes", "OnClick");
		Assert.True(Until(() => Arrived<CheckPoint>()), Screen());
	}

	// From the Checkpoint into the lobby.
	public static void InLobby()
	{
		Send("Panel Main/Button Lobby", "OnClick");
		Assert.True(Until(() => Arrived<Lobby>() && Program.FindActive("Panel Main/Menu List") != null), Screen());
	}

	// The game quits (saving on the device) and starts again at CI, where the player logs in and enters.
	public static void Restart()
	{
		EngineLoop.Quit();
		EngineLoop.LoadScene("CI");
		Enter();
	}

	// At the login screen: logs in and enters the game where the character was left.
	public static void Enter()
	{
		LogIn("Button Enter");
		Assert.True(Until(() => Arrived<CheckPoint>() || Arrived<Tutorial>()), Screen());
	}

	// At the login screen: logs in (a device not signed in to Google OKs the failed login) and taps that button.
	static void LogIn(string button)
	{
		if (Environment.GetEnvironmentVariable("GAME_GOOGLE_ACCOUNT") == null)
			OKGoogleLoginFailed();
		Assert.True(Until(() => Program.FindActive(button) != null), Screen());
		Send(button, "OnClick");
	}

	// The scene of that root is loaded and faded in, and no request to the server is still awaited.
	public static bool Arrived<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>() != null && !Loading.isLoading && ScreenFade.instance.isVisible && !Shows("Panel Connecting");
	}

	public static int Count(CurrencyType type)
	{
		return GameInfo.GetCurrencyCount(type);
	}

	public static bool Shows(string panel)
	{
		return Screen().Contains("[" + panel + "]");
	}

	public static string Screen()
	{
		return Program.Screen();
	}

	// The button of row `row` (0 = first) in a panel's list ("Panel Ability/Scroll View/Grid"), or the row itself.
	public static void ClickRow(string grid, int row, string button)
	{
		Transform item = Program.FindActive(grid).transform.GetChild(row);
		(item.Find(button) ?? item).gameObject.SendMessage("OnClick");
		Wait(Frame);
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
